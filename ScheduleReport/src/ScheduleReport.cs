/*
 * Hosts a schedule-report page inside a plug-in framework. The page is created on first access of
 * PluginControl. The context menu wires "New > Scheduled Report..." and "Properties" to dialog
 * handlers. A thread-pool timer started in the constructor polls the registry for an
 * "UpdateScheduled" flag, so an outside writer can make the page refresh. Other plug-ins hand over
 * data through OnRequest, and GetReportEnabled reads through to the page.
 */
using CommInterface;
using GarreNo;
using Microsoft.Win32;
using reporterCRMI;
using System;
using System.Windows.Forms;
using System.Threading;
using System.Messaging;


namespace ScheduleReport
{
    public class ScheduleReport : FrameworkPlugin, IPlugin
    {
        /// <summary>
        /// Null until the framework first reads PluginControl; CheckStatus and the handlers below
        /// all use this same instance.
        /// </summary>
        private ScheduleReportForm _PluginControl;
        #region IPlugin Members


        /// <summary>
        /// Holds the argument list of the most recent "setConfigFile" request, replaced as a whole
        /// on each one.
        /// </summary>
        public object[] m_communicationList;

        // the framework that the property pages send their requests through
        public IFramework Framework
        {
            get { return _Framework; }
        }
        System.Threading.Timer m_stateTimer;
        MessageQueue m_messageQueue;

        #region IPlugin Members

        System.Windows.Forms.UserControl IPlugin.PluginControl
        {
            get
            {
                if (_PluginControl == null)
                {
                    // Passing this lets the page reach Framework and the plug-in's other public
                    // members.
                    _PluginControl = new ScheduleReportForm(this);
                }
                return _PluginControl;
            }
        }

        CommInterface.ActionsCollection IPlugin.ToolbarActions
        {
            get
            {
                ActionsCollection actions = new ActionsCollection();

                return actions;
            }
        }

        CommInterface.ActionsCollection IPlugin.ContextMenuActions
        {
            get
            {
                ActionsCollection actions = new ActionsCollection();
                ActionItem lvNEWItem = actions.Add("New", "New", false);

                // Choosing this sub-item opens the scheduling dialog through
                // EventOnAction_NewScheduledReport.
                lvNEWItem.SubActions.Add("New", "Scheduled Report...", false, new EventOnAction(EventOnAction_NewScheduledReport));

                actions.Add("Properties", "Properties", true, new EventOnAction(EventOnAction_ScheduledReportProperties));

                return actions;

            }
        }

        #endregion

        #endregion

        public ScheduleReport()
        {
            AutoResetEvent autoEvent = new AutoResetEvent(false);
            TimerCallback timerDelegate = new TimerCallback(CheckStatus);
            // The first tick comes one second after construction, then every 250 ms, so a flag set
            // in the registry is seen within about a quarter second.
            TimeSpan delayTime = new TimeSpan(0, 0, 1);
            TimeSpan intervalTime = new TimeSpan(0, 0, 0, 0, 250);
            m_stateTimer = new System.Threading.Timer(timerDelegate, autoEvent, delayTime, intervalTime);
            LANDETROLog.InitializeLogging();
        }

        ~ScheduleReport()
        {
            if (m_stateTimer != null)
            {
                // Disposing the timer stops further CheckStatus callbacks once the plug-in is
                // finalized.
                m_stateTimer.Dispose();
            }
        }
        public void CheckStatus(Object stateInfo)
        {
            AutoResetEvent autoEvent = (AutoResetEvent)stateInfo;
            // The key is opened writable because the flag is reset below; rk is null if the key is
            // missing, and Convert.ToInt32 of a missing value gives 0, so either case skips the
            // refresh.
            RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Config.RegistryConfig, true);
            // the page refreshes once it exists (the timer starts with the plug-in, before its page)
            if (rk != null && _PluginControl != null && 1 == Convert.ToInt32(rk.GetValue("UpdateScheduled")))
            {
                _PluginControl.RefreshInfo();
                // Resetting to 0 makes each request trigger one refresh; without it the page would
                // reload on every 250 ms tick.
                rk.SetValue("UpdateScheduled", 0);
            }
        }

        public void EventOnAction_NewScheduledReport(Object sender)
        {
            ScheduledPropertyPage _ScheduledPropertyPage = new ScheduledPropertyPage(null, this);
            System.Windows.Forms.DialogResult result = _ScheduledPropertyPage.ShowDialog();
            // The list gains the new report only when the dialog closes with OK; any other result
            // leaves it unchanged.
            if (result == System.Windows.Forms.DialogResult.OK)
                _PluginControl.AddNewScheduledReport();
        }

        public void EventOnAction_ScheduledReportProperties(Object sender)
        {
            PropertiesPropertyPage _PropertiesPropertyPage = new PropertiesPropertyPage();
            _PropertiesPropertyPage.ShowDialog();
        }

        #region IPlugin Members

        public int OnRequest(IPlugin sender, String method, params object[] list)
        {
            // Any other method name is ignored, and the result is 0 in every case.
            if (method.Equals("setConfigFile"))
            {
                m_communicationList = list;
            }
            return 0;
        }

        public String GetReportEnabled()
        {
            return _PluginControl.GetReportEnabled();
        }

        #endregion
    }
}
