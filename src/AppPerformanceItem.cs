using System;
using System.Collections.Generic;

namespace PerformanceWindow
{
    /// <summary>
    /// Middle node of the tree, between a workspace and its triggers. Every child must be an
    /// ATPerformanceItem, because FindAT casts each child to that type in its foreach and would
    /// throw an InvalidCastException on any other type.
    /// </summary>
    internal class AppPerformanceItem : PerformanceItem
    {
        /// <summary>
        ///     The unique identifier of the root node, which is the application, known in the service.
        /// </summary>
        private int _identifier = -1;


        /// <summary>
        ///     The name of the workspace, containing the application with the identifier.
        /// </summary>
        private string _workspace;


        /// <summary>
        ///     The name of the desktop, containing the application with the identifier.
        /// </summary>
        private string _desktop;


        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="name">The name, a UI string.</param>
        /// <param name="identifier">The unique identifier, known in the service as the tag</param>
        /// <param name="desktop">The name of the desktop, containing the application with the identifier.</param>
        /// <param name="workspace">The name of the workspace, containing the application with the identifier.</param>
        internal AppPerformanceItem(string name, int identifier, string desktop, string workspace) : base(name)
        {
            _identifier = identifier;
            _workspace = workspace;
            _desktop = desktop;
        }


        /// <summary>
        ///     Property that access the identifier.
        /// </summary>
        internal int Identifier
        {
            get { return _identifier;  }
        }



        /// <summary>
        ///     Property that access the name of the workspace, containing the application with the identifier.
        /// </summary>
        public string Workspace
        {
            get { return _workspace;}
        }


        /// <summary>
        ///     Property that access the name of the desktop, containing the application with the identifier.
        /// </summary>
        public string Desktop
        {
            get { return _desktop;  }
        }


        /// <summary>
        ///     Property that access the associated Application Triggers.
        /// </summary>
        internal List<PerformanceItem> Ats
        {
            get { return this._childs;  }
        }


        /// <summary>
        ///     This methods searches the a specific Application Trigger by its identifier.
        /// </summary>
        /// <param name="key">The identifier of the Application trigger</param>
        /// <returns>The trigger, if it is found or null, if nothing is found.</returns>
        private ATPerformanceItem FindAT(Guid key)
        {
            // Stays null on an empty child list or when no key matches. The first match wins.
            ATPerformanceItem result = null;

            foreach (ATPerformanceItem item in this._childs)
            {
                if (item.Data.Key == key)
                {
                    result = item;
                    break;
                }
            }

            return result;
        }


        /// <summary>
        ///     Adds a new Application Trigger to this container node.
        /// </summary>
        /// <param name="atItem"></param>
        internal void BuildObjectModel(ATPerformanceItem atItem)
        {
            // Duplicates are matched by trigger key only. When the key is already present, the
            // existing node is kept and the new item is dropped, so the existing node's Data is
            // not replaced here.
            ATPerformanceItem child = this.FindAT(atItem.Data.Key);

            if(child == null)
            {
                this._childs.Add(atItem);
            }
        }


        /// <summary>
        ///     Removes all the Application Trigger that are not in the given data container.
        /// </summary>
        /// <param name="data">The dictionary with all the Application Trigger guys.</param>
        internal void RemoveChilds(Dictionary<Guid, ATPerformanceItem> data)
        {
            // The loop runs backwards so that removing an element does not shift the indices still
            // to be visited.
            for (int i = this._childs.Count - 1; i >= 0; i--)
            {
                ATPerformanceItem item = this._childs[i] as ATPerformanceItem;

                // A child is kept only while its key appears in the fresh data. An empty
                // dictionary removes every child.
                if (!data.ContainsKey(item.Data.Key))
                {
                    this._childs.Remove(item);
                }
            }
        }
    }
}
