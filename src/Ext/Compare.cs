/*
 * Keeps the Equal attached property in step with whether NewValue and OldValue are equal. A change
 * to either value runs the same callback, which compares the current pair and writes true or false
 * to Equal.
 */
using System;
using System.Windows;

namespace LineSetting.Ext
{
    public class Compare : DependencyObject
    {
        #region NewValue
        /// <summary>
        /// NewValue and OldValue share OnValueChanged, so Equal is recomputed whichever side
        /// changes.
        /// </summary>
        public static readonly DependencyProperty NewValueProperty =
            DependencyProperty.RegisterAttached("NewValue", typeof(object), typeof(Compare),
                new FrameworkPropertyMetadata(OnValueChanged));

        public static object GetNewValue(DependencyObject obj)
        {
            return obj.GetValue(NewValueProperty);
        }

        public static void SetNewValue(DependencyObject obj, object value)
        {
            obj.SetValue(NewValueProperty, value);
        }
        #endregion

        #region OldValue
        public static readonly DependencyProperty OldValueProperty =
        DependencyProperty.RegisterAttached("OldValue", typeof(object), typeof(Compare),
                new FrameworkPropertyMetadata(OnValueChanged));

        public static object GetOldValue(DependencyObject obj)
        {
            return obj.GetValue(OldValueProperty);
        }

        public static void SetOldValue(DependencyObject obj, object value)
        {
            obj.SetValue(OldValueProperty, value);
        }
        #endregion

        #region Equal
        public static readonly DependencyProperty EqualProperty =
            DependencyProperty.RegisterAttached("Equal", typeof(bool?), typeof(Compare),
                 new PropertyMetadata());

        public static bool? GetEqual(DependencyObject obj)
        {
            return (bool?)obj.GetValue(EqualProperty);
        }

        public static void SetEqual(DependencyObject obj, bool? value)
        {
            obj.SetValue(EqualProperty, value);
        }

        #endregion

        private static void OnValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Declared dynamic, so Equals is bound at run time on nv's actual type; boxed values
            // such as two 5s compare equal by value.
            dynamic nv = GetNewValue(obj);
            object ov = GetOldValue(obj);
            // Two nulls count as equal.
            if (nv == null && ov == null)
            {
                SetEqual(obj, true);
                return;
            }
            if (nv != null && ov != null)
            {
                if (nv.Equals(ov))
                {
                    SetEqual(obj, true);
                }
                else
                {
                    SetEqual(obj, false);
                }
                return;
            }

            // Exactly one value is null, so they differ.
            SetEqual(obj, false);
        }
    }
}
