/*
 * Creates empty SXCharacterSet instances for six fixed glyph sizes. Each method passes Create its
 * own first two arguments (6/7, 12/7, 6/8, 12/16, 10/16 or 20/16), then the same 0 and 255, then
 * the caller's spacing, which defaults to Mono. These number pairs are exactly the width and
 * height combinations that AcalaGenerator.GetCharGenerator accepts.
 */
using Pelmeto.SXTools.Fonts;

namespace FontManager.Components.SXCharSet
{
    static class SXCharacterSetGenerator
    {
        public static Pelmeto.SXTools.Fonts.SXCharacterSet AcalaCharset5x7(FontSpacing fontSpacing = FontSpacing.Mono)
        {
            Pelmeto.SXTools.Fonts.SXCharacterSet cs = new Pelmeto.SXTools.Fonts.SXCharacterSet();
            cs.Create(6, 7, 0, 255, fontSpacing);
            return cs;
        }

        public static Pelmeto.SXTools.Fonts.SXCharacterSet AcalaCharset10x7(FontSpacing fontSpacing = FontSpacing.Mono)
        {
            Pelmeto.SXTools.Fonts.SXCharacterSet cs = new Pelmeto.SXTools.Fonts.SXCharacterSet();
            cs.Create(12, 7, 0, 255, fontSpacing);
            return cs;
        }

        public static Pelmeto.SXTools.Fonts.SXCharacterSet AcalaCharset5x8(FontSpacing fontSpacing = FontSpacing.Mono)
        {
            Pelmeto.SXTools.Fonts.SXCharacterSet cs = new Pelmeto.SXTools.Fonts.SXCharacterSet();
            cs.Create(6, 8, 0, 255, fontSpacing);
            return cs;
        }

        public static Pelmeto.SXTools.Fonts.SXCharacterSet AcalaCharset10x16(FontSpacing fontSpacing = FontSpacing.Mono)
        {
            Pelmeto.SXTools.Fonts.SXCharacterSet cs = new Pelmeto.SXTools.Fonts.SXCharacterSet();
            cs.Create(12, 16, 0, 255, fontSpacing);
            return cs;
        }

        public static Pelmeto.SXTools.Fonts.SXCharacterSet AcalaCharset8x16(FontSpacing fontSpacing = FontSpacing.Mono)
        {
            Pelmeto.SXTools.Fonts.SXCharacterSet cs = new Pelmeto.SXTools.Fonts.SXCharacterSet();
            cs.Create(10, 16, 0, 255, fontSpacing);
            return cs;
        }

        /// <summary>
        /// The pair 20/16 matches the GetCharGenerator branch that returns the double-width
        /// generators GetAcala14ExtChar and GetAcala16ExtChar.
        /// </summary>
        public static Pelmeto.SXTools.Fonts.SXCharacterSet AcalaCharset16x16(FontSpacing fontSpacing = FontSpacing.Mono)
        {
            Pelmeto.SXTools.Fonts.SXCharacterSet cs = new Pelmeto.SXTools.Fonts.SXCharacterSet();
            cs.Create(20, 16, 0, 255, fontSpacing);
            return cs;
        }
    }
}
