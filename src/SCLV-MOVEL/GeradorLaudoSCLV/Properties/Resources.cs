/*
 * Loads the three status icons from PNG resources embedded beside this type, building a new Bitmap
 * on every property read.
 */
using System.Drawing;

namespace GeradorLaudoSCLV.Properties
{
    internal static class Resources
    {
        internal static Bitmap icoAprovado => new Bitmap(typeof(Resources), "icoAprovado.png");

        internal static Bitmap icoApontamento => new Bitmap(typeof(Resources), "icoApontamento.png");

        internal static Bitmap icoReprovado => new Bitmap(typeof(Resources), "icoReprovado.png");
    }
}
