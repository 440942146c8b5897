namespace pledit.Properties
{
    /// <summary>
    /// 强类型资源类：按名取出 Resources.resx 中的资源。
    /// </summary>
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new System.Resources.ResourceManager("pledit.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>功能相关门工具按钮的图标。</summary>
        internal static System.Drawing.Bitmap toolStripButton1_Image
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("toolStripButton1_Image"); }
        }
    }
}
