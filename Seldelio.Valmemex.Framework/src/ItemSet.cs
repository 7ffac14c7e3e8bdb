using System;
using System.Collections;
using System.Xml;

namespace Seldelio.Valmemex.Framework
{
    /// <summary>
    /// A list of project items in insertion order; relays the items' NameChanged as its own.
    /// </summary>
    public class ItemSet
    {
        private ArrayList itemList = new ArrayList();
        private Project project;
        private int removedMaxId;

        /// <summary>
        /// Raised when the name of an item of the set changes.
        /// </summary>
        public event EventHandler<ProjectEventArgs> NameChanged;

        #region Properties
        public ICollection Items
        {
            get { return itemList; }
        }

        public IList ItemList
        {
            get { return itemList; }
        }

        public Project Project
        {
            get { return project; }
            set { project = value; }
        }

        /// <summary>
        /// The largest Id present or removed + 1, so that Ids (which name folders on disk) are not
        /// reused while the project is open.
        /// </summary>
        public int NewItemId
        {
            get
            {
                int maxId = removedMaxId;
                foreach (Item item in itemList)
                    if (item.Id > maxId)
                        maxId = item.Id;
                return maxId + 1;
            }
        }
        #endregion

        #region Public
        public void Add(Item item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            item.ParentSet = this;
            item.NameChanged += new EventHandler<ProjectEventArgs>(item_NameChanged);
            itemList.Add(item);
        }

        public void Remove(Item item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            item.NameChanged -= new EventHandler<ProjectEventArgs>(item_NameChanged);
            item.ParentSet = null;
            if (item.Id > removedMaxId)
                removedMaxId = item.Id;
            itemList.Remove(item);
        }

        public Item Find(int id)
        {
            foreach (Item item in itemList)
                if (item.Id == id)
                    return item;
            return null;
        }
        #endregion

        private void item_NameChanged(object sender, ProjectEventArgs e)
        {
            if (NameChanged != null)
                NameChanged(this, e);
        }

        #region Loading and Saving
        /// <summary>
        /// Saves the set's own data; subclasses write their children after calling base.
        /// </summary>
        public virtual void Save(XmlNode targetNode, XmlDocument xmlDoc)
        {
            if (targetNode == null)
                throw new ArgumentNullException("targetNode");
        }

        /// <summary>
        /// Loads the set's own data; subclasses read their children after calling base.
        /// </summary>
        public virtual void Load(XmlNode sourceNode)
        {
            if (sourceNode == null)
                throw new ArgumentNullException("sourceNode");
        }
        #endregion
    }
}
