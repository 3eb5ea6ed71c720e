/*
 * Declares file operations: existence checks, writing from two strings, reading chapters and
 * creating folders.
 */
using System.Collections.ObjectModel;

namespace MysteryNovels
{
	public interface IFileService
	{
		bool checkFileExist(string fileName);
		void CreateFile(string fileName, string half, string full);
		ObservableCollection<chapter> ReadFiles(string fileName);
		void createFolder(string folderName);
	}
}
