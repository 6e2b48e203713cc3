/*
 * Converts between a scene name and its cap and game numbers, in both directions.
 */
namespace EduUtils.Interface.Scorekeeping
{
    public interface ISceneNameHandler
    {
        string contruct(int cap, int game);

        int[] parse(string name);
    }
}
