/*
 * Declares plain data types for the plug-in: a filter condition record, a managed copy of the
 * Win32 HDITEM header-control item, and numbered kinds of period filter.
 */
using System;
using System.Windows.Forms;

namespace LNSSPlugIn
{
	#region Structures

    internal struct FilterCondition
    {
        public string strName;
        public string strCondition;
        public int nCondition;
        public string strOperator;
        public string strValue;
        public bool bPerScan;
    }


    /// <summary>
    /// Uses the default sequential layout, so the field order must stay as in the native HDITEM for
    /// the struct to marshal to the header control.
    /// </summary>
    internal struct HDITEM
    {
        public uint mask;
        public int cxy;
        public IntPtr pszText;
        public IntPtr hbm;
        public int cchTextMax;
        public int fmt;
        public IntPtr lParam;
        public int iImage;
        public int iOrder;
        public uint type;
        public IntPtr pvFilter;
    }

    internal enum LANDETRO_PERIOD_FILTERS
    {
        LANDETRO_RELATIVE = 0,
        LANDETRO_DAY = 1,
        LANDETRO_MONTH = 2,
        LANDETRO_RANGE = 3,
        LANDETRO_USE_SCANS = 4
    }

	#endregion
}
