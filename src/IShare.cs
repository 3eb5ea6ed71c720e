/*
 * Declares an asynchronous share action taking a title, message and file path.
 */
using System.Threading.Tasks;
namespace MysteryNovels
{
	public interface IShare
	{
		Task Show(string title, string message, string filePath);
	}
}
