namespace MEdiaSpaceOffice.Properties
{
    // The strongly typed access to Resources.resx.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("MEdiaSpaceOffice.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap document_large
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("document_large"))); }
        }

        internal static global::System.Drawing.Bitmap greenphone_large
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("greenphone_large"))); }
        }

        internal static global::System.Drawing.Bitmap redphone_large
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("redphone_large"))); }
        }
    }
}
