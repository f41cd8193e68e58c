// The project's resource class, with only the member that the code uses: the About logo,
// read from the blank placeholder image embedded in the assembly (Properties\PellaTia_Logo.png).
namespace SolsaDex.Properties
{
    internal static class Resources
    {
        internal static System.Drawing.Bitmap PellaTia_Logo
        {
            get { return new System.Drawing.Bitmap(typeof(Resources), "PellaTia_Logo.png"); }
        }
    }
}
