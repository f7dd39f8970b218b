/*
 * Builds a note from the command-line arguments, saves it to the given folder as XML, binary and
 * SOAP files, loads each file back and prints what it holds, and, when host, port and recipient
 * are also given, mails the note's title and text.
 */
using System;
using System.IO;
using JalveLia.Common;

namespace Example
{
    [Serializable]
    public class Note
    {
        public string Title;
        public string Text;
    }

    public static class Program
    {
        // Example.exe FOLDER TITLE TEXT [HOST PORT TO]
        public static void Main(string[] args)
        {
            // Fewer than three arguments makes these indexes throw IndexOutOfRangeException before
            // anything is written.
            Note note = new Note { Title = args[1], Text = args[2] };
            string xml = Path.Combine(args[0], "note.xml");
            string binary = Path.Combine(args[0], "note.bin");
            string soap = Path.Combine(args[0], "note.soap");

            // SaveXml takes the object first, while the other two savers take the path first.
            SerializationHelper.SaveXml(note, xml);
            SerializationHelper.SaveBinary(binary, note);
            SerializationHelper.SaveSoap(soap, note);

            Print("xml", (Note)SerializationHelper.LoadXml(typeof(Note), xml));
            Print("binary", (Note)SerializationHelper.LoadBinary(binary));
            Print("soap", (Note)SerializationHelper.LoadSoap(soap));

            if (args.Length >= 6)
            {
                Mail.SendMail(args[3], int.Parse(args[4]), false, "", "", "Example",
                    "example@localhost", args[5], note.Title, note.Text);
                Console.WriteLine("mail sent to " + args[5]);
            }
        }

        private static void Print(string format, Note note)
        {
            Console.WriteLine(format + ": " + note.Title + " / " + note.Text);
        }
    }
}
