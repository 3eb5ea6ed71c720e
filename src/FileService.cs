/*
 * Saves chapters as JSON files, one folder per name under the local application data folder, and
 * reads them back as an ObservableCollection sorted by index. CreateFile creates the folder if
 * needed and numbers each new file from the count of files already there. ReadFiles gives an empty
 * collection when the folder is missing or holds no files.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using MysteryNovels;
using Newtonsoft.Json;
using Xamarin.Forms;

[assembly: Dependency(typeof(FileService))]
namespace MysteryNovels
{
    /// <summary>
    /// Keeps each name as a folder under the app's data folder, one numbered file a saved chapter.
    /// </summary>
    public class FileService : IFileService
    {
        static string FolderOf(string name)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), name);
        }

        public bool checkFileExist(string fileName)
        {
            return Directory.Exists(FolderOf(fileName)) && Directory.EnumerateFiles(FolderOf(fileName)).Any();
        }

        public void CreateFile(string fileName, string half, string full)
        {
            createFolder(fileName);
            // With 1.json and 2.json already present, the new chapter gets index 3 and is written
            // as 3.json.
            int index = Directory.GetFiles(FolderOf(fileName)).Length + 1;
            var saved = new chapter { index = index, halfText = half, fullText = full };
            File.WriteAllText(Path.Combine(FolderOf(fileName), index + ".json"), JsonConvert.SerializeObject(saved));
        }

        public ObservableCollection<chapter> ReadFiles(string fileName)
        {
            if (!checkFileExist(fileName))
            {
                return new ObservableCollection<chapter>();
            }
            var saved = Directory.GetFiles(FolderOf(fileName)).Select(file => JsonConvert.DeserializeObject<chapter>(File.ReadAllText(file)));
            // The chapters are sorted by their stored index because GetFiles returns files in no
            // guaranteed order.
            return new ObservableCollection<chapter>(saved.OrderBy(c => c.index));
        }

        public void createFolder(string folderName)
        {
            Directory.CreateDirectory(FolderOf(folderName));
        }
    }
}
