/*
 * Keeps the latest ATData record for each key and rebuilds a desktop, workspace, app and AT tree
 * from those records on request. PipeServer threads call Update with each received record, and
 * GetModel is called to read the tree. Both hold a Monitor lock on the _data dictionary, so the
 * tree is never rebuilt while records change. A rebuild first prunes nodes whose records are gone,
 * then merges every current record into the tree, then re-sums the figures and finally sets each
 * node's share of the total load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using PerformanceCommon;
using System.Threading;

namespace PerformanceWindow
{
    class PerformanceData
    {

        #region Constructor
        public PerformanceData()
        {
            _data = new Dictionary<Guid, ATPerformanceItem>();
            _desktops = new ArrayList();
        }

        #endregion Constructor

        #region Variables

        /// <summary>
        /// Records keyed by ATData.Key. This dictionary is also the lock object for Update and
        /// GetModel.
        /// </summary>
        private Dictionary<Guid, ATPerformanceItem> _data;
        /// <summary>
        /// Root DesktopPerformanceItem nodes, kept between GetModel calls. At the Desktop level
        /// GetModel returns this same list, so the next rebuild changes what an earlier caller
        /// holds.
        /// </summary>
        private ArrayList _desktops;

        #endregion Variables

        #region internal methods
        /// <summary>
        /// A record with Reason.At_destructor removes its key, and for an unknown key it is
        /// ignored. Any other record replaces an existing entry's Data or adds a new item. A null
        /// record throws on atData.Key, which the empty catch swallows, and the finally always
        /// releases the lock.
        /// </summary>
        internal void Update(ATData atData)
        {
            try
            {
                System.Threading.Monitor.Enter(_data);
                if (_data.ContainsKey(atData.Key))
                {
                    if (atData.Reason == Reason.At_destructor)
                    {
                        _data.Remove(atData.Key);
                    }
                    else
                    {
                        // The existing ATPerformanceItem object is kept, and only its Data is
                        // swapped.
                        _data[atData.Key].Data = atData;
                    }
                }
                else 
                {
                    if (atData.Reason != Reason.At_destructor)
                    {
                        ATPerformanceItem atPerformanceItem = new ATPerformanceItem(atData);
                        _data.Add(atData.Key, atPerformanceItem);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                System.Threading.Monitor.Exit(_data);
            }
        }

        /// <summary>
        /// Linear search that returns the first desktop with this exact name, or null when none
        /// matches.
        /// </summary>
        DesktopPerformanceItem FindDesktop(string desktop)
        {
            DesktopPerformanceItem ret = null;
            foreach (DesktopPerformanceItem desktopModel in _desktops)
            {
                if (desktopModel.Name == desktop)
                {
                    ret = desktopModel;
                    break;
                }
            }
            return ret;
        } 

        /// <summary>
        /// True when at least one stored record still names this desktop.
        /// </summary>
        bool IsDesktopInData(string desktop)
        {
            bool ret = false;
            foreach (ATPerformanceItem atItem in _data.Values)
            {
                if (atItem.Desktop == desktop)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Callers must already hold the lock on _data. The loop runs from the end so that removing
        /// a desktop does not shift the entries still to be visited.
        /// </summary>
        void UpdateModel()
        {
            for (int i = _desktops.Count - 1; i >= 0; i--)
            {
                DesktopPerformanceItem desktopModel = _desktops[i] as DesktopPerformanceItem;
                desktopModel.RemoveChilds(_data);

                // A desktop is dropped when pruning left it with no workspaces, or when no record
                // still names it.
                if (desktopModel.Workspaces.Count == 0 || !IsDesktopInData(desktopModel.Name))
                {
                    _desktops.Remove(desktopModel);
                }
            }
            
            foreach (ATPerformanceItem atItem in _data.Values)
            {
                DesktopPerformanceItem desktopModel = FindDesktop(atItem.Desktop);
                if (desktopModel == null)
                {
                    desktopModel = new DesktopPerformanceItem(atItem.Desktop);
                    _desktops.Add(desktopModel);
                }
                // Every record is merged on every rebuild. Existing nodes are found and reused,
                // not duplicated.
                desktopModel.BuildObjectModel(atItem);
            }

            foreach (DesktopPerformanceItem desktopModel in _desktops)
            {
                desktopModel.CalculatePerformanceValues();
            }
            
            // Runs after the sums so that each node's Load is current before the shares are taken.
            UpdatingPercent();            
        }

        /// <summary>
        /// Every node's Percent is its Load divided by the sum of all desktop loads. For example,
        /// desktop loads of 3 and 1 give a total of 4 and shares of 0.75 and 0.25. The same total
        /// goes down to every level. When the total is 0, every Percent keeps its previous value.
        /// </summary>
        void UpdatingPercent()
        {
            double total = 0.0;
            foreach(DesktopPerformanceItem desktopModel in _desktops)
            {
                total += desktopModel.Load;
            }
            foreach (DesktopPerformanceItem desktopModel in _desktops)
            {
                if (0.0 != total)
                {
                    desktopModel.Percent = desktopModel.Load  / total;
                }
                desktopModel.UpdatePercent(total);
            }
        }

        /// <summary>
        /// Returns all workspaces of all desktops in one new list.
        /// </summary>
        ArrayList GetWorkspaceModel()
        {
            ArrayList ret = new ArrayList();
            foreach(DesktopPerformanceItem desktopModel in _desktops)
            {
                ret.AddRange(desktopModel.Workspaces);
            }
            return ret;
        }

        ArrayList GetAppModel()
        {
            ArrayList ret = new ArrayList();
            foreach (DesktopPerformanceItem desktopModel in _desktops)
            {
                foreach(WorkspacePerformanceItem workspaceModel in desktopModel.Workspaces)
                {
                    ret.AddRange(workspaceModel.Apps);
                }
            }
            return ret;
        }


        /// <summary>
        /// Returns all ATs, flattened through the desktop, workspace and app levels.
        /// </summary>
        ArrayList GetATModel()
        {
            ArrayList ret = new ArrayList();
            foreach (DesktopPerformanceItem desktopModel in _desktops)
            {
                foreach (WorkspacePerformanceItem workspaceModel in desktopModel.Workspaces)
                {
                    foreach (AppPerformanceItem appModel in workspaceModel.Apps)
                    {
                        ret.AddRange(appModel.Ats);
                    }
                }
            }
            return ret;
        }

 
        /// <summary>
        /// Takes the lock, rebuilds the tree and returns the list for the requested level. Charting
        /// yields the app list, and an unknown level falls back to the desktops. It returns null if
        /// the rebuild or the flattening throws.
        /// </summary>
        internal ArrayList GetModel(ViewLevel viewLevel)
        {
            try
            {
                ArrayList ret = null;
                System.Threading.Monitor.Enter(_data);
                UpdateModel();

                switch (viewLevel)
                {

                    case ViewLevel.Desktop: ret = _desktops; break;
                    case ViewLevel.Workspace: ret = GetWorkspaceModel(); break;
                    case ViewLevel.Charting: ret = GetAppModel(); break;
                    case ViewLevel.AnalysisTechnique: ret = GetATModel(); break;
                    default: ret = _desktops; break;

                }
                return ret;
            }
            catch (Exception)
            {
                return null;
            }
            finally 
            {
                System.Threading.Monitor.Exit(_data);
            }
        }

        #endregion internal methods

 
    }
 
}
