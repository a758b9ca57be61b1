/*
 * Each property looks up its bitmap by name on every get, through one shared ResourceManager for
 * this assembly's embedded resource table.
 */
namespace PdfMerger.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>
    /// The images of Resources.resx, read through a ResourceManager.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// GetObject returns null for a name with no entry, and the cast then yields a null bitmap.
        /// </summary>
        private static readonly ResourceManager resourceMan = new ResourceManager("PdfMerger.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap AddButton => (Bitmap)resourceMan.GetObject("AddButton");

        internal static Bitmap up => (Bitmap)resourceMan.GetObject("up");

        internal static Bitmap down => (Bitmap)resourceMan.GetObject("down");

        internal static Bitmap Delete => (Bitmap)resourceMan.GetObject("Delete");

        internal static Bitmap combine => (Bitmap)resourceMan.GetObject("combine");

        internal static Bitmap combine2 => (Bitmap)resourceMan.GetObject("combine2");

        internal static Bitmap Top__1_ => (Bitmap)resourceMan.GetObject("Top__1_");
    }
}
