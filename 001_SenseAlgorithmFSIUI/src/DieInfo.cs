/*
 * Plain data holder pairing an integer identifier with a text name.
 */
namespace Sense.Algorithm.FSI.UI
{
    public class DieInfo
    {
        public int Id { get; set; } = 0;
        public string Name { get; set; } = "";
    }
}
