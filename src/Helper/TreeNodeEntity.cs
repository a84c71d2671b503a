/*
 * A node of the display tree that JsonHelper builds from a JSON line. Id and ParentId link each
 * node to its parent, and Children holds the nodes beneath it.
 */
namespace Microsoft.Commerce.Tools.LogExplorer.Helper
{
    using System.Collections.Generic;

    public class TreeNodeEntity
    {
        private int id;
        private int parentId;
        private string key;
        private string value;
        private bool isSelected;
        private List<TreeNodeEntity> children;

        public TreeNodeEntity()
        {
            // ParentId -1 marks a node with no parent, which the root built by GetTreeNodeEntity
            // keeps. Children starts empty so builders can AddRange into it directly.
            this.ParentId = -1;
            this.IsSelected = false;
            this.Children = new List<TreeNodeEntity>();
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }

        public string Key
        {
            get { return key; }
            set { key = value; }
        }

        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public List<TreeNodeEntity> Children
        {
            get { return children; }
            set { children = value; }
        }
    }
}
