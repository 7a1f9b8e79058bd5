using System.Windows.Controls;

namespace CybeRa
{
    /// <summary>
    /// 下单设置的共用状态：bzq标志(改单失败后置为true，可以重新改单)和下单状态图片images
    /// (炒单下单失败后恢复为可用)。
    /// </summary>
    public static class OrderSet
    {
        //为true时可以重新下单、改单
        public static bool bzq = false;

        //下单状态图片
        public static Image images = null;

        public static void setBzq(bool flag)
        {
            bzq = flag;
        }

        /// <summary>
        /// 下单状态图片：success为true时恢复可用，否则置灰不可用
        /// </summary>
        public static void Imagesuccess(bool success, Image image)
        {
            // A null image is ignored, so OrderSet.images can be passed before anything has been
            // assigned to it.
            if (image == null)
            {
                return;
            }
            image.IsEnabled = success;
            // Half opacity shows the disabled state, and full opacity brings back the normal look
            // when it is enabled again.
            image.Opacity = success ? 1.0 : 0.5;
        }
    }
}
