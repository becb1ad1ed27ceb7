/*
 * Declares four enumerations: compass directions, nexus styles, player activity states and user
 * languages. Each member takes its default integer value, counting from zero.
 */
namespace Taste
{
    public enum CardinalDirection
    {
        North,
        East,
        South,
        West
    }

    public enum NexusStyle
    {
        Normal,
        WaterRuins,
        Promenade,
        RedCity,
        GraveyardForest
    }

    public enum PlayerActivity
    {
        Nothing,
        Thinking,
        Adventuring
    }

    public enum UserLanguage
    {
        EN,
        FR,
        GE,
        JA
    }
}
