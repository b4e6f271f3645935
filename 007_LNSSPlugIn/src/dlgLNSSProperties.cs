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

	#endregion
}
