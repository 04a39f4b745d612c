/*
 * Turns a ViewLevel into the text shown for it, using a localized resource string for four levels
 * and the enum's own name for any other.
 */
using System;

namespace PerformanceWindow
{
    class DisplayLevel
    {
        private ViewLevel _level;
        public DisplayLevel(ViewLevel level)
        {
            _level = level;
        }

        public String Level
        {
            get
            {
                // Set first so any level without a case below, such as a later enum member, still
                // returns a readable name instead of null.
                String level = _level.ToString();
                switch (_level)
                {
                    case ViewLevel.Charting:
                        level = Properties.Resources.StrChartAnalysis;
                        break;
                    case ViewLevel.AnalysisTechnique:
                        level = Properties.Resources.StrAnalysisTechnique;
                        break;
                    case ViewLevel.Desktop:
                        level = Properties.Resources.StrColDesktop;
                        break;
                    case ViewLevel.Workspace:
                        level = Properties.Resources.StrColWorkspace;
                        break;
                    // No change here, so the enum name from above is returned.
                    default:
                        break;
                }

                return level;
            }
        }

    }
}
