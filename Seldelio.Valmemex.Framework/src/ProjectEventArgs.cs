/*
 * Event data carrying the Item that a project event concerns; ProjectManager relays it when a
 * project's name changes.
 */
using System;

namespace Seldelio.Valmemex.Framework
{
    public class ProjectEventArgs : EventArgs
    {

        private Item item;

        public Item Item
        {
            get { return item; }
            set { item = value; }
        }

        public ProjectEventArgs(Item item)
        {
            this.item = item;
        }
    }
}
