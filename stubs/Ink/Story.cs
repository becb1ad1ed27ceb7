// Stand-in for the Ink runtime (Ink.Runtime): the scripts only declare fields of this type.
namespace Ink.Runtime
{
    public class Story
    {
    }
}
