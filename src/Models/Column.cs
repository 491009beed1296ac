/*
 * Describes one grid column for selection and layout: a binding path, header text, display
 * position, measured width and two independent selection flags. Path, both flags and ActualWidth
 * raise change notifications through the inherited RaisePropertyChanged, so bound views refresh.
 * Header and DisplayIndex are plain auto-properties that notify nothing. CompareTo orders columns
 * by DisplayIndex, so sorting a list of columns gives their on-screen order.
 */
using Core.Proxy;
using LineSetting.Data;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq.Expressions;

namespace LineSetting.Models
{
    [Serializable]
    public class Column : Selectable, IComparable
    {
        private String _path;
        public String Path
        {
            get
            {
                return _path;
            }
            set
            {
                _path = value;
                this.RaisePropertyChanged("Path");
            }
        }
        public String Header
        {
            get;
            set;
        }
        public int DisplayIndex
        {
            get;
            set;
        }
        /// <summary>
        /// Sorts ascending by DisplayIndex. For example, a column at 1 compared with one at 3
        /// returns -1, and equal indexes return 0. The argument must be a non-null Column, because
        /// it is cast with as and then read directly.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (this == null && obj == null)
            {
                return 0;
            }
            if (this.DisplayIndex < (obj as Column).DisplayIndex)
            {
                return -1;
            }
            else if (this.DisplayIndex > (obj as Column).DisplayIndex)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        private bool _isSelected1;
        public bool IsSelected1
        {
            get
            {
                return _isSelected1;
            }
            set
            {
                _isSelected1 = value;
                this.RaisePropertyChanged("IsSelected1");
            }
        }

        private bool _isSelected2;
        public bool IsSelected2
        {
            get
            {
                return _isSelected2;
            }
            set
            {
                _isSelected2 = value;
                this.RaisePropertyChanged("IsSelected2");
            }
        }

        private double _actualWidth;
        public double ActualWidth
        {
            get
            {
                return _actualWidth;
            }
            set
            {
                _actualWidth = value;
                this.RaisePropertyChanged("ActualWidth");
            }
        }

    }
}
