/*
 * Converts each label file named on the command line in turn through LabelV6Converter's static
 * members, and returns 1 if any file failed, otherwise 0.
 */
using System;

namespace LabelV6Converter
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: LabelV6Converter <label.lab>...");
                return 1;
            }
            LabelV6Converter.getInstallPath();
            int exitCode = 0;
            foreach (string sourceLabel in args)
            {
                try
                {
                    LabelV6Converter.ConvertLabelFile(sourceLabel);
                }
                catch (Exception ex)
                {
                    LabelV6Converter.LogException(ex);
                    LabelV6Converter.bConvertSuccess = false;
                }
                // A thrown exception and a conversion that reported failure are treated alike: the
                // recorded errors are printed and the loop goes on to the next file.
                if (!LabelV6Converter.bConvertSuccess)
                {
                    foreach (WaspConversionError error in LabelV6Converter.listConversionErrors)
                    {
                        Console.WriteLine(error.ErrorMessage);
                    }
                    exitCode = 1;
                }
            }
            return exitCode;
        }
    }
}
