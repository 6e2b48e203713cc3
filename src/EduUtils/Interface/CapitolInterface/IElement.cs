/*
 * Describes a chapter element as a lesson or a game, with an ID and a metadata comparison against
 * another element.
 */
namespace EduUtils.Interface.CapitolInterface
{
    public enum CapElementType
    {
        LESSON = 0,
        GAME = 1,
    }
    

    public interface IElement
    {
        CapElementType getElementType();
        int getElementID();
        bool isSameElementMetadata(IElement b); 
    }
}
