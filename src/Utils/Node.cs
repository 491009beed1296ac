/*
 * A node for hierarchical display. It carries key links (Id and ParentId), object links (Parent
 * and Children), expansion and selection flags, and five untyped tag slots. Every setter stores
 * its value and raises a change notification, even when the value is unchanged. Nothing in the
 * class keeps the links consistent: setting Parent doesn't add the node to the parent's Children,
 * and ParentId isn't derived from Parent. Code that builds a tree must therefore set each side
 * itself.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;
using System.Collections.ObjectModel;


namespace LineSetting.Utils
{
    /// <summary>
    /// 抽象节点类 重写对象.
    /// </summary>
    public class Node : NotificationObject
    {
        /// <summary>
        /// Id and ParentId are nullable keys. A flat list can be linked into this tree by matching
        /// each ParentId to another node's Id, but the class never does that matching itself.
        /// </summary>
        private int? _id;
        public int? Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                RaisePropertyChanged("Id");
            }
        }

        private int? _parentId;
        public int? ParentId
        {
            get
            {
                return _parentId;
            }
            set
            {
                _parentId = value;
                RaisePropertyChanged("ParentId");
            }
        }

        private String _name;
        public String Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        private Boolean _isExpanded;
        public Boolean IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                RaisePropertyChanged("IsExpanded");
            }
        }
        private Boolean _isSelected;
        public Boolean IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }
        private Node _parent;
        public Node Parent
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
                RaisePropertyChanged("Parent");
            }
        }

        /// <summary>
        /// Null until assigned, so code adding children must create the collection first. Replacing
        /// the whole collection raises Children, while adding to it notifies only through the
        /// collection's own events.
        /// </summary>
        private ObservableCollection<Node> _children;
        public ObservableCollection<Node> Children
        {
            get
            {
                return _children;
            }
            set
            {
                _children = value;
                RaisePropertyChanged("Children");
            }
        }

        /// <summary>
        /// Tag1 to Tag5 are untyped slots whose meaning is left to the code that fills them, so
        /// callers must cast when reading them.
        /// </summary>
        private Object _tag1;
        public Object Tag1
        {
            get
            {
                return _tag1;
            }
            set
            {
                _tag1 = value;
                RaisePropertyChanged("Tag1");
            }
        }
        private Object _tag2;
        public Object Tag2
        {
            get
            {
                return _tag2;
            }
            set
            {
                _tag2 = value;
                RaisePropertyChanged("Tag2");
            }
        }
        private Object _tag3;
        public Object Tag3
        {
            get
            {
                return _tag3;
            }
            set
            {
                _tag3 = value;
                RaisePropertyChanged("Tag3");
            }
        }
        private Object _tag4;
        public Object Tag4
        {
            get
            {
                return _tag4;
            }
            set
            {
                _tag4 = value;
                RaisePropertyChanged("Tag4");
            }
        }
        private Object _tag5;
        public Object Tag5
        {
            get
            {
                return _tag5;
            }
            set
            {
                _tag5 = value;
                RaisePropertyChanged("Tag5");
            }
        }
    }
}
