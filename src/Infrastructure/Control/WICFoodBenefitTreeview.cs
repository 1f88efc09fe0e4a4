using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TALMEBEX.Infrastructure.Control
{
    /// <summary>
    /// The food benefits tree: bound to a list (DataSource) whose items are shown with the top
    /// group named by MappingName, each level's children coming from the group's relations.
    /// Every node is a <see cref="WICFoodBenefitTreeview.TreeNode"/> carrying the bound item
    /// (Value) and the level's Category. Nodes whose level has no check box, and disabled nodes,
    /// cannot be checked by the clerk (their checks are refused before BeforeCheck reaches the
    /// screen); the screen may still check or clear them in code.
    /// </summary>
    public class WICFoodBenefitTreeview : TreeView
    {
        #region Fields

        private TreeViewGroupCollection _groups = new TreeViewGroupCollection();
        private object _dataSource;
        private string _mappingName;

        #endregion

        #region Properties

        /// <summary>The top groups, one per way of showing the data.</summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeViewGroupCollection Groups
        {
            get { return this._groups; }
            set
            {
                this._groups = value ?? new TreeViewGroupCollection();
                this.Rebind();
            }
        }

        /// <summary>Name of the top group the DataSource items are shown with.</summary>
        [DefaultValue(null)]
        public string MappingName
        {
            get { return this._mappingName; }
            set
            {
                this._mappingName = value;
                this.Rebind();
            }
        }

        /// <summary>The list of top level items (null empties the tree).</summary>
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return this._dataSource; }
            set
            {
                this._dataSource = value;
                this.Rebind();
            }
        }

        #endregion

        #region Binding

        /// <summary>
        /// Rebuilds the nodes from DataSource with the group named by MappingName; without both
        /// the tree is left as it is, and a null DataSource empties it.
        /// </summary>
        public void Rebind()
        {
            if (this._dataSource == null)
            {
                if (this.Nodes.Count > 0)
                {
                    this.Nodes.Clear();
                }

                return;
            }

            TreeViewGroup group = this._groups.FindByName(this._mappingName);
            IEnumerable items = this._dataSource as IEnumerable;
            if (group == null || items == null)
            {
                return;
            }

            this.BeginUpdate();
            try
            {
                this.Nodes.Clear();
                foreach (object item in items)
                {
                    this.Nodes.Add(this.BuildNode(item, group));
                }
            }
            finally
            {
                this.EndUpdate();
            }
        }

        private TreeNode BuildNode(object item, TreeViewGroup group)
        {
            TreeNode node = new TreeNode(
                TreeViewGroup.GetMemberText(item, group.DisplayMember),
                item,
                group.Category,
                group.Font,
                group.foreColor.IsEmpty ? this.ForeColor : group.foreColor,
                group.CheckBox);

            foreach (Relation relation in group.Relations)
            {
                TreeViewGroup childGroup = group.Groups.FindByCategory(relation.Category);
                IEnumerable children = TreeViewGroup.GetMemberValue(item, relation.Name) as IEnumerable;
                if (childGroup == null || children == null || children is string)
                {
                    continue;
                }

                foreach (object child in children)
                {
                    node.Nodes.Add(this.BuildNode(child, childGroup));
                }
            }

            return node;
        }

        #endregion

        #region Categories

        /// <summary>
        /// Every node of the category, top to bottom (the category is compared without the
        /// blanks around it, so code values such as "3   " match "3").
        /// </summary>
        public TreeNode[] get_CategoricalNodes(string category)
        {
            List<TreeNode> found = new List<TreeNode>();
            string wanted = TreeViewGroupCollection.Normalize(category);
            foreach (System.Windows.Forms.TreeNode node in this.Nodes)
            {
                CollectCategory(node, wanted, found);
            }

            return found.ToArray();
        }

        private static void CollectCategory(System.Windows.Forms.TreeNode node, string category, List<TreeNode> found)
        {
            TreeNode wicNode = node as TreeNode;
            if (wicNode != null && TreeViewGroupCollection.Normalize(wicNode.Category) == category)
            {
                found.Add(wicNode);
            }

            foreach (System.Windows.Forms.TreeNode child in node.Nodes)
            {
                CollectCategory(child, category, found);
            }
        }

        /// <summary>
        /// Expands the tree down to the level of the category ("Expand to See"): every node
        /// above a node of that category is expanded, the nodes of the category and all others
        /// are collapsed.
        /// </summary>
        public void SelectNode(string category)
        {
            string wanted = TreeViewGroupCollection.Normalize(category);
            this.BeginUpdate();
            try
            {
                foreach (System.Windows.Forms.TreeNode node in this.Nodes)
                {
                    ExpandTo(node, wanted);
                }
            }
            finally
            {
                this.EndUpdate();
            }

            if (this.Nodes.Count > 0)
            {
                this.Nodes[0].EnsureVisible();
            }
        }

        // Expands the node when a node of the category lies below it; true when one does.
        private static bool ExpandTo(System.Windows.Forms.TreeNode node, string category)
        {
            bool below = false;
            foreach (System.Windows.Forms.TreeNode child in node.Nodes)
            {
                TreeNode wicChild = child as TreeNode;
                bool childIs = wicChild != null && TreeViewGroupCollection.Normalize(wicChild.Category) == category;
                if (ExpandTo(child, category) || childIs)
                {
                    below = true;
                }
            }

            if (below)
            {
                node.Expand();
            }
            else
            {
                node.Collapse();
            }

            return below;
        }

        #endregion

        #region Checks

        protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
        {
            TreeNode node = e.Node as TreeNode;
            if (e.Action != TreeViewAction.Unknown && node != null && (!node.CheckBox || !node.Enabled))
            {
                e.Cancel = true;
                return;
            }

            base.OnBeforeCheck(e);
        }

        #endregion

        /// <summary>
        /// A node of the food benefits tree: the bound item (Value), its level (Category), whether
        /// it can be checked (CheckBox) and whether it is enabled (a disabled node is grey and
        /// cannot be checked by the clerk).
        /// </summary>
        public class TreeNode : System.Windows.Forms.TreeNode
        {
            private bool _enabled = true;
            private Color _enabledForeColor;

            public TreeNode()
            {
            }

            public TreeNode(string text, object value, int category, Font font, Color foreColor, bool checkBox)
                : this(text, value, category.ToString(), font, foreColor, checkBox)
            {
            }

            public TreeNode(string text, object value, string category, Font font, Color foreColor, bool checkBox)
                : base(text)
            {
                this.Value = value;
                this.Category = category;
                this.CheckBox = checkBox;
                if (font != null)
                {
                    this.NodeFont = font;
                }

                this.ForeColor = foreColor;
                this._enabledForeColor = foreColor;
            }

            /// <summary>The bound item.</summary>
            public object Value { get; set; }

            /// <summary>The level of the node (a BenefitLevelToSee number as text).</summary>
            public string Category { get; set; }

            /// <summary>Whether the clerk may check the node.</summary>
            public bool CheckBox { get; set; }

            /// <summary>Whether the node is enabled; a disabled node is grey.</summary>
            public bool Enabled
            {
                get { return this._enabled; }
                set
                {
                    if (this._enabled == value)
                    {
                        return;
                    }

                    if (!value)
                    {
                        this._enabledForeColor = this.ForeColor;
                        this.ForeColor = SystemColors.GrayText;
                    }
                    else
                    {
                        this.ForeColor = this._enabledForeColor;
                    }

                    this._enabled = value;
                }
            }
        }
    }
}
