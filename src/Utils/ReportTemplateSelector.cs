/*
 * Picks a ReportVariable's DataTemplate by finding the resource keyed by its InputType, searching
 * from the container upward. Other items get null, and a missing key makes FindResource throw.
 */
using LineSetting.Models;
using System.Windows;
using System.Windows.Controls;


namespace LineSetting.Utils
{
    public class ReportTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            ReportVariable variable = item as ReportVariable;
            DataTemplate template = null;
            if(null != variable && null != element)
            {
                template = element.FindResource(variable.InputType) as DataTemplate;
            }
          
            return template;
        }

    }
}
