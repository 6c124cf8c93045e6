namespace Win8LockStop.Properties
{
    using System.Drawing;
    using System.Resources;

    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("Win8LockStop.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Icon mouse
        {
            get { return (Icon)ResourceManager.GetObject("mouse"); }
        }

        internal static Icon mouse_disabled
        {
            get { return (Icon)ResourceManager.GetObject("mouse_disabled"); }
        }
    }
}
