/*
 * Creates a ToastWindow with the message and a duration, 1.6 by default. The created window object
 * is not kept.
 */
using LineSetting.Models;

namespace LineSetting.Utils
{
    public static class Toast
    {
        public static void Show(string s)
        {
            LineSetting.Views.WIN.ToastWindow t = new Views.WIN.ToastWindow(s, 1.6);

        }

        public static void Show(string s, double time)
        {
            LineSetting.Views.WIN.ToastWindow t = new Views.WIN.ToastWindow(s, time);

        }

    }
}
