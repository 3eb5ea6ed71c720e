/*
 * Holds an index and two text strings as settable properties, with no logic.
 */
namespace MysteryNovels
{
    public class todayStory1
    {

        public int index
        {
            get;
            set;
        }
        public string halfText
        { get; set; }
        public string fullText
        {
            get;
            set;
        }
    }
}
