/*
 * Maps the selected item ID to filter data in one XML file (m_strTemplatesPath + m_strXMLFilter)
 * and tool definitions in another (m_strTemplatesPath + m_strXMLFileName), then builds
 * property-page dialogs, tree subnodes and reports from them. Tab pages come from subclass
 * overrides of TabPagesCount and GetTabPage, plus at most one extra page or parameter set from an
 * assembly named in the tool's "dll" property, found by reflection. Host requests arrive through
 * OnRequest, which sets m_strItemId before most other methods read it, and its prefix
 * ("appPlugIn", "repPlugIn", "filterPlugIn") decides how filters and tools are looked up.
 * GetPluginControl chooses between a lazily created browser plugin and reporter plugin, and
 * LoadReport feeds GetParamList and GetParametersArray output to the reporter. Most failures are
 * caught and logged through LANDETROLog, leaving a null result or no action.
 */
namespace AppPlugin
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using CommInterface;
    using GarreNo;
    using reporterCRMI;
    using ReportPlugIn;
    using generalInfo;

    /// <summary>
    /// The virtual members return fixed defaults (zero tab pages, null pages, params, connection
    /// string, SQL template and icons), so a subclass must override them to give the dialogs,
    /// parameters and reports any content.
    /// </summary>
    public class AppPlugIn : FrameworkPlugin
    {
        /// <summary>
        /// Format template for the SQL Server OLE DB provider; string.Format arguments in order are
        /// password, user ID, initial catalog and data source.
        /// </summary>
        public const string CONNTMPLUSR = @"Provider=SQLOLEDB.1;Password={0};Persist Security Info=True;User ID={1};Initial Catalog={2};Data Source={3};";
        /// <summary>
        /// Format template for the Jet provider with arguments password, user ID and data source;
        /// each doubled quote inside the verbatim string is one literal quote, so those properties
        /// get empty values.
        /// </summary>
        public const string CONNTMPLACC = @"Provider=Microsoft.Jet.OLEDB.4.0;Password={0};User ID={1};Data Source={2};Mode=Share Deny None;Extended Properties="""";Jet OLEDB:System database="""";Jet OLEDB:Registry Path="""";Jet OLEDB:Database Password="""";Jet OLEDB:Engine Type=4;Jet OLEDB:Database Locking Mode=0;Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Database Password="""";Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:SFP=False";
        /// <summary>
        /// Current node ID; set by OnRequest (SetItemId, CreateFilter, LoadFilter, RemoveFilter)
        /// and read by nearly every method to position in both XML files.
        /// </summary>
        public string m_strItemId               = null;
        /// <summary>
        /// Concatenated directly with the XML file names and appended to Config.DataPath in
        /// LoadReport, with no separator added.
        /// </summary>
        public string m_strTemplatesPath        = null;
        public string m_strXMLFileName          = null;
        public string m_strXMLFilter            = null;
        public string m_strFiltername           = null;
        /// <summary>
        /// True only while EventOnAction_Generate runs LoadReport; reset in a finally block so an
        /// exception cannot leave it set.
        /// </summary>
        public bool   m_bLoading                = false;
        /// <summary>
        /// ID of the last item a report was generated for; GetPluginControl shows the reporter
        /// control only while m_strItemId still equals it.
        /// </summary>
        public string m_strGeneratedPluginId    = "";
        /// <summary>
        /// Remembers whether the previous GetPluginControl call was for a report or filter item, so
        /// the browser is regenerated only when that kind changes.
        /// </summary>
        protected bool m_bReportSelected        = false;
        private generalInfo.GeneralInfoPlugin m_BrowserPlugin = null;
        private ReportPlugIn.ReportPlugInClass m_ReporterPlugin = null;
        /// <summary>
        /// Number of subclass tab pages; parameter arrays are sized TabPagesCount + 1 so the last
        /// slot holds the dynamically loaded custom plugin's result.
        /// </summary>
        public virtual int TabPagesCount { get { return 0; } }

        /// <summary>
        /// Constructor for AppPlugin
        /// </summary>
        public AppPlugIn()
        {
        }

        /// <summary>
        /// The method returns all the parameters of the platform + the app
        /// </summary>
        /// <returns>An array with all the parameters - 
        /// the Custom Pluggin is used to complete the param list</returns>
        private string[,] GetParametersArray()
        {
            // Pairs of name and value collected from each tab page and the custom plugin,
            // flattened into one [n,2] array, or null when no filter is found or any step throws.
            string[,] toReturn;

            try
            {
                // the framework for the templates of instance
                Framework fw = new Framework();
                // Positions the filter data on the current tool before looking up a filter, since
                // GetToolFilter and FindFilter work relative to that position.
                fw.SetXMLFileName(m_strTemplatesPath + m_strXMLFilter);
                FilterFramework ff = fw.LNSSData;
                ff.MoveToTool(m_strItemId);

                Filter filter = null;
                // Report items use the tool-level filter; any other ID, such as a filter node, is
                // looked up as a named filter.
                if(m_strItemId.StartsWith("repPlugIn"))
                    filter = ff.GetToolFilter();
                else
                    filter = ff.FindFilter(m_strItemId);

                // if there is not filter/report selected return null
                if(filter == null)
					return null;

                // get the data parameters for the datagrids and dates
                object[] temp = new object[TabPagesCount+1];
                // Slot i receives tab page i's pairs; slot TabPagesCount stays null unless a
                // custom plugin is loaded below.
                for(int i = 0; i < TabPagesCount; i++)
                {
                    IEntityPlugin entityPlugin = GetTabPage(i);
                    temp[i] = entityPlugin.GetParametersValues(this, filter);
                }

                // the framework for the templates of applications
                fw.SetXMLFileName(m_strTemplatesPath + m_strXMLFileName);

                // the app must have a "dll" attribute
                // this dll is the interface between AXS Me and the AppPlugIn
                FxTool t = null;
                // A filter node is not itself a tool in the application file, so its parent ID
                // from the filter file is used to find the tool definition.
                if(m_strItemId.StartsWith("filterPlugIn"))
                    t = fw.MainTool.FindTool(ff.GetParentID());
                else
                    t = fw.MainTool.FindTool(m_strItemId);
				// If no tool matched, this call throws and the catch below turns the whole result
				// into null.
				string pluginPath = t.GetProperty("dll");
                if(pluginPath != null && pluginPath.Length > 0)
                {
                    // load the DLL at run-time
                    Assembly assembly = Assembly.LoadFrom(pluginPath);

                    // Becomes true as soon as any matching type is instantiated; stays false when
                    // the assembly has no public, concrete ICustomPlugin implementer.
                    bool loadSuccess = false;

                    // hack: find out what's the type of the class that is public and inherits the ICustomPlugin
                    foreach (System.Type type in assembly.GetTypes()) 
                    { 
                        // if type is public those we can load it...
                        if (type.IsPublic) 
                        { 
                            // if it's not an abstract class than we can allocate space for it 
                            if (!type.IsAbstract) 
                            {  
                                // see if the type(class) is derived from ICustomPlugin
                                Type x = type.GetInterface("AppPlugin.ICustomPlugin", true); 
                                // if the class is derived from ICustomPlugin allocate space for it. 
                                if (x != null) 
                                { 
                                    // build the plugin to get the data params(this is the key-point)
                                    ICustomPlugin plugInToLoad = (ICustomPlugin)Activator.CreateInstance(
                                        assembly.GetType(type.ToString()));

                                    // Every matching type writes the same last slot, so with
                                    // several implementers the one scanned last supplies the
                                    // parameters.
                                    temp.SetValue(plugInToLoad.PluginControl.
                                        GetParametersValues(this, filter), TabPagesCount);
                                    loadSuccess = true;
                                } 
							} 
						} 
					} 
					assembly = null; 

                    // Only logged; the method goes on and returns the tab pages' pairs alone.
                    if (!loadSuccess)
					    LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"Failed to load the pluginPath {0}", pluginPath);
				}

                // build one array with all data params
                int imlp = 0;
                // First pass counts rows: a [n,2] array has Length 2n, so Length/2 gives n; for
                // example tab arrays of 3 and 2 rows with a null custom slot give imlp = 5.
                for(int i = 0; i < TabPagesCount + 1; i++)
                {
                    if(temp[i] != null)
                        imlp += ((string[,]) temp[i]).Length/2;
                }

                // Second pass copies rows in slot order; ilp is advanced only after column 1 is
                // written, so both columns of one source row land in the same target row.
                string [,] lp = new string[imlp,2];
                int ilp = 0;
                for(int i = 0; i < TabPagesCount + 1; i++)
                {
                    if(temp[i] != null)
                    {
                        for(int j = 0; j < ((string[,]) temp[i]).Length/2; j++)
                        {
                            lp[ilp, 0] = ((string[,]) temp[i])[j,0];
                            lp[ilp++, 1] = ((string[,]) temp[i])[j,1];
                        }
                    }
                }

                toReturn = lp;
            }

            catch(Exception exc)
            {
                // Callers must accept null; LoadReport passes it on to the reporter unchanged.
                LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"AppPlugin.GetParametersArray - An exception has occured: {0}", exc.Message);
                toReturn = null;
            }

            return toReturn;
        }

        /// <summary>
        /// GetParamList is called before the report is builded
        /// </summary>
        /// <returns>An array with all the parameters</returns>
        public object[] GetParamList()
        {
            // Same lookup as GetParametersArray, but each slot holds GetDataParam output, whose
            // shape is left to the subclass's GetCustomParamList to interpret.
            object[] toReturn;

            try
            {
                // the framework for the templates of instance
                Framework fw = new Framework();
                // The filter file is read again here rather than shared with GetParametersArray,
                // so each call sees the file as saved at that moment.
                fw.SetXMLFileName(m_strTemplatesPath + m_strXMLFilter);
                FilterFramework ff = fw.LNSSData;
                ff.MoveToTool(m_strItemId);

                Filter filter = null;
                if (m_strItemId.StartsWith("repPlugIn"))
                    filter = ff.GetToolFilter();
                else
                    filter = ff.FindFilter(m_strItemId);

                // if there is not filter/report selected return null
                if (filter == null)
                    return null;

                // get the data parameters for the datagrids and dates
                object[] temp = new object[TabPagesCount+1];
                for(int i = 0; i < TabPagesCount; i++)
                {
                    IEntityPlugin entityPlugin = GetTabPage(i);
                    // GetDataParam rather than GetParametersValues: these values feed the report
                    // condition, while GetParametersArray's pairs go to the reporter as data
                    // parameters.
                    temp[i] = entityPlugin.GetDataParam(this, filter);
                }

                // the framework for the templates of applications
                fw.SetXMLFileName(m_strTemplatesPath + m_strXMLFileName);

                // the app must have a "dll" attribute
                // this dll is the interface between AXS Me and the AppPlugIn
                FxTool t = null;
                if (m_strItemId.StartsWith("filterPlugIn"))
                    t = fw.MainTool.FindTool(ff.GetParentID());
                else
                    t = fw.MainTool.FindTool(m_strItemId);
                string pluginPath = t.GetProperty("dll");
                if (pluginPath != null && pluginPath.Length > 0)
                {
                    // load the DLL at run-time
                    Assembly assembly = Assembly.LoadFrom(pluginPath);

                    bool loadSuccess = false;

                    // hack: find out what's the type of the class that is public and inherits the ICustomPlugin
                    foreach (System.Type type in assembly.GetTypes()) 
                    { 
                        // if type is public those we can load it...
                        if (type.IsPublic) 
                        { 
                            // if it's not an abstract class than we can allocate space for it 
                            if (!type.IsAbstract) 
                            {  
                                // see if the type(class) is derived from ICustomPlugin
                                Type x = type.GetInterface("AppPlugin.ICustomPlugin", true); 
                                // if the class is derived from ICustomPlugin allocate space for it. 
                                if (x != null) 
                                { 
                                    // build the plugin to get the data params(this is the key-point)
                                    ICustomPlugin plugInToLoad = (ICustomPlugin)Activator.CreateInstance(
                                        assembly.GetType(type.ToString()));

                                    // As in GetParametersArray, the last matching type scanned
                                    // fills the reserved last slot.
                                    temp.SetValue(plugInToLoad.PluginControl.
                                        GetDataParam(this, filter), TabPagesCount);
                                    loadSuccess = true;
                                } 
							} 
						} 
					} 
					assembly = null; 

                    if (!loadSuccess)
					    LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"Failed to load the pluginPath {0}", pluginPath);
				}

                // build an array that contains the platformClassname and the
                // function, when the report is generated these params are evaluated
                toReturn = GetCustomParamList(temp);
            }

            catch(Exception exc)
            {
                // A null result makes LoadReport build its SQL with an empty condition.
                LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"AppPlugin.GetParamList - An exception has occured: {0}", exc.Message);
                toReturn = null;
            }

            return toReturn;
        }

        /// <summary>
        /// The a page from the propertyPage
        /// </summary>
        /// <param name="p_tabPageNumber">the page number</param>
        /// <returns>the TabPage</returns>
        public virtual IEntityPlugin GetTabPage(int p_tabPageNumber)
        {
            // Only called for indexes below TabPagesCount, so with the default count of zero this
            // default is never reached.
            return null;
        }

        /// <summary>
        /// Get a list of custom params
        /// </summary>
        public virtual object[] GetCustomParamList(object[] p_list)
        {
            // Receives the slot array from GetParamList; LoadReport reads element 0 of the result
            // as the filter condition.
            return null;
        }

        public virtual string GetPropertyPageTitle()
        {
            // Used as the dialog title by both CreateNewFilterDialog and EventOnAction_Properties.
            return "General Property Page";
        }

        /// <summary>
        /// If set to true the connection string is OleDB,
        /// if set to false it generates a SQL connection
        /// </summary>
        /// <returns>true for OleDB and false for SQL connection</returns>
        public virtual bool GetIsAccess()
        {
            return true;
        }

        /// <summary>
        /// Generates connection string from file
        /// </summary>
        /// <returns>The connection string</returns>
        public virtual string GetConnectionString(string p_strConnectionStringFile)
        {
            // LoadReport passes the inherited _Parameters value here and forwards the result
            // straight to the reporter.
            return null;
        }

        /// <summary>
        /// Expected to contain the "[%wherecondition]" and "[%andcondition]" placeholders that
        /// Getaccessstring fills; also sent to the reporter on a "RetreiveSQLTemplate" request.
        /// </summary>
        public virtual string GetSQLTemplateString(string p_strToolID)
        {
            return null;
        }

        /// <summary>
        /// LoadSubNodes calls this twice per visible tool with the tool's "imageIndex" property,
        /// once for each image argument.
        /// </summary>
        public virtual Bitmap GetIcon(string p_strImageIndex)
        {
            return null;
        }

        public IFramework GetFramework()
        {
            return _Framework;
        }

        /// <summary>
        /// Builds, but does not show, a property page for a new filter: subclass tabs first, then
        /// the custom plugin's control as the last tab.
        /// </summary>
        private PropertyPage CreateNewFilterDialog(string p_strFilterName)
        {
            try
            {
                // Stored before the page is built, since the page receives this instance and may
                // read it back.
                m_strFiltername = p_strFilterName;

                Framework fw = new Framework();
                fw.SetXMLFileName(m_strTemplatesPath + m_strXMLFilter);
                FilterFramework ff = fw.LNSSData;

                // Passed as null so the page starts without an existing filter.
                Filter filter = null;

                PropertyPage ppage = new PropertyPage(this, ff, filter);
                // Loading is held true while tabs are added and cleared only after the custom tab,
                // so the page can tell setup from user edits.
                ppage.Loading = true;
                ppage.Text = GetPropertyPageTitle();
                for(int i = 0; i < TabPagesCount; i++)
                {
                    ppage.AddTabPage(GetTabPage(i));
                }

                fw.SetXMLFileName(m_strTemplatesPath + m_strXMLFileName);
                // Unlike the other lookups, no "filterPlugIn" redirection to a parent is done
                // here, so m_strItemId must already be a tool ID.
                FxTool t = fw.MainTool.FindTool(m_strItemId);
                string pluginPath = t.GetProperty("dll");
                if(pluginPath != null && pluginPath.Length > 0)
                {
                    // load the DLL at run-time
                    Assembly assembly = Assembly.LoadFrom(pluginPath);

                    bool loadSuccess = false;

                    // hack: find out what's the type of the class that is public and inherits the ICustomPlugin
                    foreach (System.Type type in assembly.GetTypes()) 
                    { 
                        // if type is public those we can load it...
                        if (type.IsPublic) 
                        { 
                            // if it's not an abstract class than we can allocate space for it 
                            if (!type.IsAbstract) 
                            {  
                                // see if the type(class) is derived from ICustomPlugin
                                Type x = type.GetInterface("AppPlugin.ICustomPlugin", true); 
                                // if the class is derived from ICustomPlugin allocate space for it. 
                                if (x != null) 
                                { 
                                    ICustomPlugin plugInToLoad = (ICustomPlugin)Activator.CreateInstance(
                                        assembly.GetType(type.ToString()));
                                    ppage.AddTabPage(plugInToLoad.PluginControl);
                                    loadSuccess = true;
                                } 
							} 
						} 
					} 
					assembly = null; 

                    if (!loadSuccess)
					    LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"Failed to load the pluginPath {0}", pluginPath);
				}

                ppage.Loading = false;

                return ppage;
            }

            catch(Exception exc)
            {
                LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"AppPlugin.CreateNewFilterDialog - An exception has occured: {0}", exc.Message);
                // A null page makes the CreateFilter request and EventOnAction_AddFilter throw on
                // first use, which their own handlers log.
                return null;
            }
        }

        public void CreatePlugIns()
        {
            try
            {
                // create the event plugin - the browser 
                if(m_BrowserPlugin == null)
                {
                    // First call builds the browser on the application XML file; the host
                    // framework is handed over only after Initialize.
                    m_BrowserPlugin = new generalInfo.GeneralInfoPlugin();
                    m_BrowserPlugin.SetXMLFileName(m_strTemplatesPath + m_strXMLFileName);
                    ((IPlugin)m_BrowserPlugin).PluginControl.Dock = DockStyle.Fill;
                    ((IPlugin)m_BrowserPlugin).Initialize();
                    ((IPlugin)m_BrowserPlugin).Framework = ((IPlugin)this).Framework;
                }
                else  //just change the plugin id
                {
                    // Later calls reuse the existing browser and just retarget it to the current
                    // item.
                    m_BrowserPlugin.SetPluginId(m_strItemId);
                    m_BrowserPlugin.ReGenerate();
                }

                if(m_ReporterPlugin == null)
                {
                    // Created once and kept, so GetPluginControl and LoadReport share the same
                    // reporter.
                    m_ReporterPlugin = new ReportPlugIn.ReportPlugInClass();
                    ((IPlugin)m_ReporterPlugin).PluginControl.Dock = DockStyle.Fill;
                    ((IPlugin)m_ReporterPlugin).Initialize();
                }
            }

            catch(Exception exc)
            {
                // A failure here can leave either field null; GetPluginControl checks both before
                // use.
                LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"AppPlugin.CreatePlugIns - An exception has occured: {0}", exc.Message);
            }
        }

        public void LoadSubNodes(string p_strXMLFileName)
        {
            try
            {
                LANDETROLog.LogEntry(LANDETROLogType.gfilogInformation, @"AppPlugin.LoadSubNodes >>");
               
                Framework fw = new Framework();
                fw.SetXMLFileName(p_strXMLFileName);
                
                try
                {
                    // BeginUpdate is paired with EndUpdate in the finally block, so the host
                    // resumes updating even if adding nodes throws.
                    _Framework.SendRequest(this, "MainApp", "BeginUpdate", false);
                    
                    // Walks the top-level tools of the given file; the loop ends when
                    // GetNextChildTool returns null.
                    FxTool t = fw.MainTool.GetFirstChildTool();
                    while(t != null)
                    {
                        string parentid = t.GetProperty("parentId");
                        // A tool becomes a node only with a non-empty name and id, a parentId
                        // equal to this plugin's ID, and visible exactly "1".
                        if(t.GetProperty("name") != "" && t.GetProperty("id") != "" 
                            && t.GetProperty("parentId") == _PluginId 
                            && t.GetProperty("visible") == "1")
                        {   
                            _Framework.AddSubnodes(this, _PluginId, t.GetProperty("name"), t.GetProperty("id"),
                                GetIcon(t.GetProperty("imageIndex")), GetIcon(t.GetProperty("imageIndex")));

                            // A separate framework per tool re-reads the filter file, so moving it
                            // to this tool does not disturb the walk over fw's tools.
                            Framework fwT = new Framework();
                            fwT.SetXMLFileName(m_strTemplatesPath + m_strXMLFilter);
                            FilterFramework ffT = fwT.LNSSData;
                            ffT.MoveToTool(t.GetProperty("id"));

                            if(ffT.ChildFiltersCount > 0)
                            {
                                Filter f = ffT.GetFirstChildFilter();
                                while(f != null)
                                {
                                    // A filter without a "visible" property is skipped along with
                                    // those not set to "1".
                                    string visible = f.GetProperty("visible", false);
                                    if(visible != null && visible.Equals("1"))
                                    {
                                        // Filter nodes are placed under the tool's node, with no
                                        // icons.
                                        _Framework.AddSubnodes(this, t.GetProperty("id"), f.GetProperty("name", false),
                                            f.GetProperty("id", false), (Bitmap)null, (Bitmap)null);
                                    }
                                    f = ffT.GetNextChildFilter();
                                }
                            }
                        }
                        t = fw.MainTool.GetNextChildTool();
                    }
                }
                finally
                {
                    _Framework.SendRequest(this, "MainApp", "EndUpdate", false);
                }
            }
            catch(Exception exc)
            {
                LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"AppPlugin.LoadSubNodes - An exception has occured: {0}", exc.Message);
            }

            // Logged on both the normal and the error path, since the catch does not return.
            LANDETROLog.LogEntry(LANDETROLogType.gfilogInformation, @"AppPlugin.LoadSubNodes <<");
        }

        public UserControl GetPluginControl()
        {
            // Creates either missing plugin on demand before choosing which control to show.
            if(m_BrowserPlugin == null || m_ReporterPlugin == null)
            {
                CreatePlugIns();
            }

            // Shows the reporter only for a non-app item that was the last one generated; for
            // example, after generating "repPlugIn5", selecting "repPlugIn5" returns the reporter
            // and selecting "repPlugIn6" returns the browser.
            if((m_strItemId != null) && !m_strItemId.StartsWith("appPlugIn") && m_strGeneratedPluginId.Length > 0 && (m_strGeneratedPluginId.Equals(m_strItemId)))
            {
                if(m_ReporterPlugin != null)
                    return ((IPlugin)m_ReporterPlugin).PluginControl;  
            }

            else if(m_BrowserPlugin != null)
            {
                // Report and filter nodes count as reports; a null ID counts as not a report.
                bool bIsAReport = (m_strItemId != null && (m_strItemId.StartsWith("repPlugIn") || m_strItemId.StartsWith("filterPlugIn")));
                // Regenerates only when the selection switches between report-type and other
                // items; moving from one report to another keeps the browser's current content.
                if((!m_bReportSelected && bIsAReport) || (m_bReportSelected && !bIsAReport))
                {
                    m_BrowserPlugin.SetPluginId(m_strItemId);
                    m_BrowserPlugin.ReGenerate();
                }

                m_bReportSelected = bIsAReport;
                return ((IPlugin)m_BrowserPlugin).PluginControl;
            }

            // Reached when the reporter branch applied but no reporter exists, or the browser
            // could not be created.
            return null;
        }

        private string Getaccessstring(string p_strFormatedSQL, string p_strCondition)
        {
            string whereCondition = "";
            string andCondition = "";
            // For condition "A=1", "[%wherecondition]" becomes " WHERE A=1" and "[%andcondition]"
            // becomes "A=1 AND "; a null or empty condition removes both placeholders.
            if(p_strCondition != null && p_strCondition.Length > 0)
            {
                whereCondition = " WHERE " + p_strCondition;
                andCondition = p_strCondition + " AND ";
            }
            p_strFormatedSQL = p_strFormatedSQL.Replace("[%wherecondition]", whereCondition);
            p_strFormatedSQL = p_strFormatedSQL.Replace("[%andcondition]", andCondition);
            return p_strFormatedSQL;
        }

        public void LoadReport(string p_strReportID, params object[] listparam)
        {
            try
            {
                Config config = new Config();

                // The report file path is Config.DataPath, then the templates path, then the
                // tool's "reportFile" property.
                string reportPath = config.DataPath + m_strTemplatesPath;

                Framework fw = new Framework();
                fw.SetXMLFileName(m_strTemplatesPath + m_strXMLFileName);
                // A filter ID is replaced by its parent tool ID; positioning uses m_strItemId, so
                // this relies on p_strReportID and m_strItemId naming the same filter.
                if(p_strReportID.StartsWith("filterPlugIn"))
                {
                    Framework fwd =new Framework();                    
                    fwd.SetXMLFileName(m_strTemplatesPath + m_strXMLFilter);
                    FilterFramework lnssData = fwd.LNSSData;
                    lnssData.MoveToTool(m_strItemId);
                    p_strReportID = lnssData.GetParentID();
                }

                // No tool or no reportFile means nothing is loaded and nothing is logged.
                FxTool t = fw.MainTool.FindTool(p_strReportID);
                if(t != null)
                {
                    string fileName = t.GetProperty("reportFile");
                    if(fileName != null && fileName.Length > 0)
                    {
                        reportPath += fileName;
						object[] platformParams = GetParamList();

						string paramViewFilter;
						string paramAC;

						// Element 0 of the subclass's param list is the condition, used both in
						// the SQL template and as the second report parameter.
						if(platformParams != null && platformParams.Length > 0 && platformParams[0] != null)
						{
							paramAC = platformParams[0].ToString();
							paramViewFilter = Getaccessstring(GetSQLTemplateString(p_strReportID), 
														platformParams[0].ToString());
						}
						else
						{
							paramViewFilter = Getaccessstring(GetSQLTemplateString(p_strReportID), "");
							paramAC = "";
						}

                        object[] reportParams = new object[2];
                        reportParams[0] = paramViewFilter;
                        reportParams[1] = paramAC;

                        // Null when the lookup fails; passed on to the reporter as is.
                        string[,] platformDataParams = GetParametersArray();

                        // The inherited _Parameters value is treated as the connection-string file
                        // given to GetConnectionString.
                        string platformConnectionStringFile = _Parameters;
                        if(m_ReporterPlugin != null)
                        { 
                            m_ReporterPlugin.LoadReport(reportPath, 
                                GetConnectionString(platformConnectionStringFile),
                                reportParams,
                                m_strTemplatesPath,
                                m_strXMLFileName,
                                m_strXMLFilter,
                                this,
                                platformDataParams,
                                listparam);
                        }
                        else
                        {
                            // When no reporter exists, one is built just for this load and the
                            // field is cleared afterwards, so later calls still see no reporter.
                            m_ReporterPlugin = new ReportPlugIn.ReportPlugInClass();
                            ((IPlugin)m_ReporterPlugin).PluginControl.Dock = DockStyle.Fill;
                            ((IPlugin)m_ReporterPlugin).Initialize();
                            
                            m_ReporterPlugin.LoadReport(reportPath, 
                                GetConnectionString(platformConnectionStringFile),
                                reportParams,
                                m_strTemplatesPath,
                                m_strXMLFileName,
                                m_strXMLFilter,
                                this,
                                platformDataParams,
                                listparam);
                            m_ReporterPlugin = null;
                        }
                    }
                }
            }
            
            catch(Exception exc)
            {
                LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"AppPlugin.LoadReport - An exception has occured: {0}", exc.Message);
            }
        }

        public int OnRequest(IPlugin sender, string method, params object[] list)
        {
            try
            {
                // "SetItemId" returns at once; other names are checked one after another, and the
                // method returns 0 in every case, including after an exception.
                if(method.Equals("SetItemId"))
                {
                    if(list.Length > 0)
                        m_strItemId = list[0].ToString();

                    return 0;
                }

                if(method.Equals("addSubNodes"))
                {
                    LoadSubNodes(m_strTemplatesPath + m_strXMLFileName);
                }

                if(method.Equals("getConfigFile"))
                {
                    object [] request = new object[1];
                    request[0] = m_strTemplatesPath + m_strXMLFileName;
                    // Replies to the requesting plugin with the application XML path through a
                    // "setConfigFile" request.
                    _Framework.SendRequest(this, sender.PluginID, "setConfigFile", false, request);
                }

                if(method.Equals("CreateFilter"))
                {
                    // Expects list[0] as the tool ID and list[1] as the filter name; the filter is
                    // added and saved without showing the dialog.
                    m_strItemId = list[0].ToString();
                    m_strFiltername = list[1].ToString();
                    PropertyPage ppage = CreateNewFilterDialog(list[1].ToString());
                    ppage.MoveToTool(m_strItemId);
                    ppage.AddNewFilter(list[1].ToString(), false);
                    ppage.SaveData();
                }

                if(method.Equals("LoadFilter"))
                {
                    // The filter node ID is "filterPlugIn" followed by both arguments; for example
                    // "7" and "2" give "filterPlugIn72".
                    m_strItemId = @"filterPlugIn" + list[0].ToString() + list[1].ToString();
                    EventOnAction_Properties(sender);
                }

                if(method.Equals("RemoveFilter"))
                {
                    m_strItemId = @"filterPlugIn" + list[0].ToString() + list[1].ToString();
                    Framework fw = new Framework();
                    fw.SetXMLFileName(m_strTemplatesPath + m_strXMLFilter);
                    FilterFramework ff = fw.LNSSData;
                    ff.MoveToTool(m_strItemId);
                    // Removes and saves the filter but, unlike EventOnAction_RemoveFilter, leaves
                    // the host's tree node in place.
                    ff.RemoveFilter(m_strItemId);
                    ff.SaveFilters(m_strTemplatesPath + m_strXMLFilter);
                }

                if(method.Equals("GenerateScheduledRaport"))
                {
                    LANDETROLog.LogEntry(LANDETROLogType.gfilogInformation, @"Calling load report in appplug-in {0}", list[0].ToString());
                    // Marking the item as generated before loading makes GetPluginControl return
                    // the reporter for it afterwards.
                    m_strGeneratedPluginId = m_strItemId;
                    // The whole request list, including list[0], is forwarded to the reporter as
                    // extra parameters.
                    LoadReport(m_strItemId, list);
                }

                if(method.Equals("RetreiveSQLTemplate"))
                {
                    // Needs the reporter to exist already; without it the call throws and is
                    // logged by the catch below.
                    m_ReporterPlugin.SetSQLString(GetSQLTemplateString(list[0].ToString()));
                }
            }

            catch(Exception exc)
            {
                LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"AppPlugin.OnRequest - An exception has occured: {0}", exc.Message);
            }

            return 0;
        }

        public void EventOnAction_Properties(object sender)
        {
            try
            {
                Framework fw = new Framework();
                fw.SetXMLFileName(m_strTemplatesPath + m_strXMLFilter);
                FilterFramework ff = fw.LNSSData;
                ff.MoveToTool(m_strItemId);

                Filter filter = null;
                if(m_strItemId.StartsWith("repPlugIn"))
                    filter = ff.GetToolFilter();
                else
                    filter = ff.FindFilter(m_strItemId);

                // Opens the page on the current item's filter, which may be null when no filter
                // matches.
                PropertyPage ppage = new PropertyPage(this, ff, filter);
                ppage.Loading = true;
                ppage.Text = GetPropertyPageTitle();
                for(int i = 0; i < TabPagesCount; i++)
                {
                    ppage.AddTabPage(GetTabPage(i));
                }

                fw.SetXMLFileName(m_strTemplatesPath + m_strXMLFileName);
                FxTool t = null;
                if(m_strItemId.StartsWith("filterPlugIn"))
                    t = fw.MainTool.FindTool(ff.GetParentID());
                else
                    t = fw.MainTool.FindTool(m_strItemId);
                // Unlike GetParametersArray and GetParamList, a missing tool here just skips the
                // custom tab.
                string pluginPath = null;
                if(t != null)
                    pluginPath = t.GetProperty("dll");
                if(pluginPath != null && pluginPath.Length > 0)
                {
                    // load the DLL at run-time
                    Assembly assembly = Assembly.LoadFrom(pluginPath);

                    bool loadSuccess = false;

                    // hack: find out what's the type of the class that is public and inherits the ICustomPlugin
                    foreach (System.Type type in assembly.GetTypes()) 
                    { 
                        // if type is public those we can load it...
                        if (type.IsPublic) 
                        { 
                            // if it's not an abstract class than we can allocate space for it 
                            if (!type.IsAbstract) 
                            {  
                                // see if the type(class) is derived from ICustomPlugin
                                Type x = type.GetInterface("AppPlugin.ICustomPlugin", true); 
                                // if the class is derived from ICustomPlugin allocate space for it. 
                                if (x != null) 
                                { 
                                    ICustomPlugin plugInToLoad = (ICustomPlugin)Activator.CreateInstance(
                                        assembly.GetType(type.ToString()));
                                    ppage.AddTabPage(plugInToLoad.PluginControl);
                                    loadSuccess = true;
                                } 
							} 
						} 
					} 
					assembly = null; 

                    if (!loadSuccess)
					    LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"Failed to load the pluginPath {0}", pluginPath);
				}

                ppage.Loading = false;


                // Shown modally; the page is disposed only after the user closes it.
                ppage.ShowDialog();
                ppage.Dispose();
            }
            catch(Exception exc)
            {
                LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"AppPlugin.EventOnAction_Properties - An exception has occured: {0}", exc.Message);
            }
        }

        public void EventOnAction_AddFilter(object sender)
        {
            try
            {
                // No name is passed, so the page starts without a preset filter name.
                PropertyPage ppage = CreateNewFilterDialog(null);
                ppage.ShowDialog();
                ppage.Dispose();
            }
            catch(Exception exc)
            {
                LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"AppPlugin.EventOnAction_AddFilter - An exception has occured: {0}", exc.Message);
            }
        }

        public void EventOnAction_RemoveFilter(object sender)
        {
            string szMsg = @"Are you sure you want to remove the specified filter?";
            string szTitle = "Confirm Filter Remove";
            MessageBoxButtons btns = MessageBoxButtons.YesNo;

            // Nothing is changed unless the user answers Yes.
            DialogResult dlgRslt = MessageBox.Show(
                null, szMsg, szTitle, btns, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            if(dlgRslt == DialogResult.Yes)
            {
                try
                {
                    Framework fw = new Framework();
                    fw.SetXMLFileName(m_strTemplatesPath + m_strXMLFilter);
                    FilterFramework ff = fw.LNSSData;
                    ff.MoveToTool(m_strItemId);
                    ff.RemoveFilter(m_strItemId);
                    ff.SaveFilters(m_strTemplatesPath + m_strXMLFilter);
                    // The tree node is removed only after the filter file has been saved.
                    _Framework.DeleteNode(m_strItemId);
                }

                catch(Exception exc)
                {
                    LANDETROLog.LogEntry(LANDETROLogType.gfilogError, @"AppPlugin.EventOnAction_RemoveFilter - An exception has occured: {0}", exc.Message);
                }
            }
        }

        public void EventOnAction_Generate(object sender)
        {
            // Recorded before loading so the reporter control is chosen for this item even if
            // loading fails.
            m_strGeneratedPluginId = m_strItemId;
            m_bLoading = true;

            try
            {
                // Sent with a null sender before loading the report for the current item.
                _Framework.SendRequest(null, "MainApp", "RefreshNode", false);
                LoadReport(m_strItemId);
            }
            finally
            {
                m_bLoading = false;
            }
            // Sent after the loading flag is cleared, so the host sees the finished state; an
            // exception from LoadReport's host calls would skip it.
            _Framework.SendRequest(this, "MainApp", "UpdateToolbar", false);
        }
    }
}
