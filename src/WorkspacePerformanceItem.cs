/*
 * Represents a workspace node whose children are app nodes matched by app identifier.
 * BuildObjectModel routes each record to its app and creates the app if needed. RemoveChilds
 * prunes each app first and then drops apps that have no ATs left.
 */
using System;
using System.Collections.Generic;

namespace PerformanceWindow
{
    class WorkspacePerformanceItem : PerformanceItem
    {
        #region Constructor
        internal WorkspacePerformanceItem(string name, string desktop)
            : base(name)
        {
            _desktop = desktop;
        }
        #endregion Constructor

        #region Variables
        private string _desktop;
        #endregion Variables

        #region Properties
        public string Desktop
        {
            get { return _desktop;}
        }

        internal List<PerformanceItem> Apps
        {
            get { return _childs; }
        }

        #endregion Properties

        #region Private methods
        /// <summary>
        /// Matches on Identifier only, not on name. The first match wins, and null means the app is
        /// not yet known.
        /// </summary>
        AppPerformanceItem FindApp(int appIdentifier)
        {
            AppPerformanceItem ret = null;
            foreach (AppPerformanceItem appModel in _childs)
            {
                if (appModel.Identifier == appIdentifier)
                {
                    ret = appModel;
                    break;
                }
            }
            return ret;
        }
        #endregion Private methods

        #region internal methods

        /// <summary>
        /// Name is overwritten by every record, so the last merged record decides the workspace
        /// name.
        /// </summary>
        internal void BuildObjectModel(ATPerformanceItem atItem)
        {
            Name = atItem.Workspace;

            AppPerformanceItem appModel = FindApp(atItem.AppIdentifier);
            if (appModel == null)
            {
                appModel = new AppPerformanceItem(atItem.App, atItem.AppIdentifier, atItem.Desktop, atItem.Workspace);
                _childs.Add(appModel);
            }
            appModel.BuildObjectModel(atItem);
        }

        /// <summary>
        /// Runs backwards so that removals do not skip the next child. Each app prunes its own ATs
        /// against data before its emptiness is checked.
        /// </summary>
        internal void RemoveChilds(Dictionary<Guid, ATPerformanceItem> data)
        {
            for (int i = _childs.Count - 1; i >= 0; i--)
            {
                AppPerformanceItem appModel = _childs[i] as AppPerformanceItem;
                appModel.RemoveChilds(data);
                if (appModel.Ats.Count == 0)
                {
                    _childs.Remove(appModel);
                }
            }
        }

        #endregion internal methods

    }
}
