/*
 * A bindable pair of strings for an image: an address and an identifier. Each setter stores the
 * value and raises a change notification through NotificationObject, even when the value is
 * unchanged.
 */
using Microsoft.Practices.Prism.ViewModel;
using System;

namespace LineSetting.Utils
{
    public class ImageParamter : NotificationObject
    {

        private String _imageUrl;
        public String ImageUrl
        {
            get
            {
                return _imageUrl;
            }
            set
            {
                _imageUrl = value;
                this.RaisePropertyChanged("ImageUrl");
            }
        }

        private String _imageId;
        public String ImageId
        {
            get
            {
                return _imageId;
            }
            set
            {
                _imageId = value;
                this.RaisePropertyChanged("ImageId");
            }
        }
    }
}
