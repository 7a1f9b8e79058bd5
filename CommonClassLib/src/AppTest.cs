/*
 * Console entry point that prints the encoding name IdentifyEncoding reports, either for a web
 * address or, otherwise, for a file path given as the first argument.
 */
using System;
using System.IO;
using CommonClassLib;

class AppTest
{
    [STAThread]
    public static void Main(String[] argc)
    {
        // The incoming arguments are replaced with a one-element array holding a fixed http
        // address, so the URL branch is the one taken.
        argc = new String[1];
        argc[0] = "http://china5.nikkeibp.co.jp/china/news/com/200307/pr_com200307170131.html";
        String encoding = null;

        IdentifyEncoding ie = new IdentifyEncoding();

        if (argc[0].StartsWith("http://"))
        {
            try
            {
                encoding = ie.GetEncodingName(new Uri(argc[0]));
            }
            catch (Exception e)
            {
                // A failure prints the exception and leaves encoding null, so the final WriteLine
                // outputs an empty line.
                Console.Error.WriteLine("Bad URL " + e.ToString());
            }
        }
        else
        {
            string file = argc[0];
            FileInfo FTPfile = new FileInfo(file);
            StreamReader sr =
                new StreamReader(file, ie.GetEncoding(ie.GetEncodingName(FTPfile)));
        }
        Console.Out.WriteLine(encoding);
    }
}
