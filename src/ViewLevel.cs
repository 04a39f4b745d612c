/*
 * Selects which tree level GetModel returns, numbered 0 to 3.
 */
using System.Windows.Forms;
using BrightIdeasSoftware;
using PerformanceCommon;

namespace PerformanceWindow
{
    public enum ViewLevel
    {
        Desktop = 0,
        Workspace = 1,
        Charting = 2,
        AnalysisTechnique = 3
    }
}
