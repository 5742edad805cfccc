// Stand-in for WPF's list of installed fonts (System.Windows.Media.Fonts, FontFamily,
// FamilyTypeface), which this machine lacks. It asks fontconfig (`fc-list : family style`)
// for the installed families and the styles of their faces.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace System.Windows.Media
{
    public static class Fonts
    {
        public static ICollection<FontFamily> SystemFontFamilies
        {
            get
            {
                var startInfo = new ProcessStartInfo("fc-list", ": family style")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                var faces = new List<KeyValuePair<string, string>>();
                using (Process fcList = Process.Start(startInfo))
                {
                    string line;
                    // Each line reads "Family[,Other names]:style=Style[,Other names]".
                    while ((line = fcList.StandardOutput.ReadLine()) != null)
                    {
                        int styleStart = line.IndexOf(":style=");
                        if (styleStart < 0) continue;
                        string family = line.Substring(0, styleStart).Split(',')[0];
                        string style = line.Substring(styleStart + ":style=".Length);
                        faces.Add(new KeyValuePair<string, string>(family, style));
                    }
                    fcList.WaitForExit();
                }
                return faces.GroupBy(face => face.Key)
                            .Select(group => new FontFamily(group.Key, group.Select(face => new FamilyTypeface(face.Value)).ToList()))
                            .ToList();
            }
        }
    }

    public class FontFamily
    {
        public FontFamily(string source, IList<FamilyTypeface> familyTypefaces)
        {
            Source = source;
            FamilyTypefaces = familyTypefaces;
        }

        public string Source { get; private set; }

        public IList<FamilyTypeface> FamilyTypefaces { get; private set; }
    }

    public class FamilyTypeface
    {
        public FamilyTypeface(string fontconfigStyle)
        {
            // A face's slant gives its style, as WPF names it: "Bold Italic" is an Italic face.
            if (fontconfigStyle.Contains("Italic")) Style = "Italic";
            else if (fontconfigStyle.Contains("Oblique")) Style = "Oblique";
            else Style = "Normal";
        }

        public string Style { get; private set; }
    }
}
