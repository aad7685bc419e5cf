/*
 * This is a member's rank in a channel; iText shows OpVoice the same as Op.
 */
namespace Nirc.UI
{
    public enum UserType
    {
        Regular,
        Voice,
        Op,
        OpVoice
    }
}
