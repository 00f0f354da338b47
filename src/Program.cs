/*
 * Repeatedly asks for a source folder, destination file, template file and token name, then fills
 * the destination with one template copy per file found directly in the folder. Each copy has
 * "#{classname}" replaced by that file's name, and the copies are joined with newlines. Every
 * occurrence of the token marker in the destination is replaced by that text. If the marker is
 * absent, the destination is left unchanged.
 */
using System;
using System.Linq;
using System.IO;

namespace MassTextDuplicaor
{
    class Program
    {
        /// <summary>
        /// Prompt returns true only when the user answers Y in any case, so each pass handles one
        /// folder.
        /// </summary>
        static void Main(string[] args)
        {
            while (Prompt()) ;
        }

        private static bool Prompt()
        {
            Console.WriteLine("Enter Source Directory");
            string source = Console.ReadLine();

            Console.WriteLine("Enter Destination File");
            string dest = Console.ReadLine();

            Console.WriteLine("Enter template file");
            string template = Console.ReadLine();

            Console.WriteLine("Token to replace at");
            string token = Console.ReadLine();

            ReplaceTokens(source, dest, template, token);
            Console.WriteLine("Work on another folder? Y/N");

            return Console.ReadLine().Equals("Y", StringComparison.CurrentCultureIgnoreCase);
        }
        private static void ReplaceTokens(string source, string dest, string template, string token)
        {
            var files = Directory.GetFiles(source);
            // A token of "Foo" becomes the marker "#{Foo}".
            token = "#{" + token + "}";
            string destText = File.ReadAllText(dest);
            string newText = "";
            foreach (var file in files)
            {
               var words = file.Split('\\', '/');
               // Reading inside the loop gives each file a fresh template copy that has not been
               // replaced yet.
               string templatetext = File.ReadAllText(template);
               var name = words[words.Length - 1];
               // "Foo.Designer.cs" yields "Foo", since the name is cut at its first dot; a name
               // without a dot is kept whole.
               var fileName = name.IndexOf('.') >= 0 ? name.Substring(0, name.IndexOf('.')) : name;


                templatetext = templatetext.Replace("#{classname}", fileName);


                newText += templatetext + "\n";

            }

            if (!destText.Contains(token))
            {
                Console.WriteLine(token + " was not found. Ending cycle...");
                return;
            }


            // Create empties the destination, so the append below writes only the replaced text.
            using (FileStream fs = File.Create(dest)) { }


            // If the source folder has no files, newText is empty and the marker is simply
            // removed.
            destText = destText.Replace(token, newText);
            File.AppendAllText(dest, destText);
        }
    }
}
