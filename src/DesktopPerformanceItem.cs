/*
 * Groups Application Trigger items under a desktop node by workspace name. BuildObjectModel grows
 * the tree, creating a workspace child on first sight of its name and then handing the trigger
 * down to it. RemoveChilds prunes the tree against a dictionary of current triggers keyed by Guid.
 * The foreach casts expect every entry in _childs to be a WorkspacePerformanceItem.
 */
using System;
using System.Collections.Generic;

namespace PerformanceWindow
{
    internal class DesktopPerformanceItem : PerformanceItem
    {
        internal DesktopPerformanceItem(string name) : base(name)
        {
        }


        internal List<PerformanceItem> Workspaces
        {
            get
            {
                return this._childs;
            }
        }


        private WorkspacePerformanceItem FindWorkspace(string workspace)
        {
            WorkspacePerformanceItem foundItem = null;

            // Linear scan by name; the first match wins, and null means the workspace is not there
            // yet.
            foreach (WorkspacePerformanceItem item in this._childs)
            {
                if (item.Name == workspace)
                {
                    foundItem = item;
                    break;
                }
            }

            return foundItem;
        }


        internal void BuildObjectModel(ATPerformanceItem atItem)
        {
            // The name is overwritten on every call, so the node keeps the desktop of the last
            // trigger passed in.
            this.Name = atItem.Desktop;

            WorkspacePerformanceItem child = this.FindWorkspace(atItem.Workspace);

            if(child == null)
            {
                child = new WorkspacePerformanceItem(atItem.Workspace, atItem.Desktop);
                this._childs.Add(child);
            }

            // The trigger is passed down even when the workspace already existed.
            child.BuildObjectModel(atItem);
        }


        internal void RemoveChilds(Dictionary<Guid, ATPerformanceItem> data)
        {
            // Walking backwards keeps the indexes still to visit valid after a removal.
            for (int i = this._childs.Count - 1; i >= 0; i--)
            {
                WorkspacePerformanceItem item = this._childs[i] as WorkspacePerformanceItem;

                // Pruning first lets the count check below see what remains after filtering.
                item.RemoveChilds(data);

                // The workspace is dropped when it has no apps left or when no trigger in data
                // names it.
                if (item.Apps.Count == 0 || !IsWorkspaceInData(item.Name, data))
                {
                    this._childs.Remove(item);
                }
            }
        }


        private bool IsWorkspaceInData(string workspace, Dictionary<Guid, ATPerformanceItem> data)
        {
            bool result = false;

            foreach(ATPerformanceItem item in data.Values)
            {
                if(item.Workspace == workspace)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }
}
