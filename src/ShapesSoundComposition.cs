/*
 * Picks a spoken prompt as a color clip name plus a form clip name, each drawn from its own
 * Randomizer that is reset when it has no numbers left. Callers look the first two strings up as
 * voice clip names, so entries must match those clips, and they parse the last two strings as
 * child indices, so array order must follow the color and form children of the shape prefab.
 */
using EduUtils.GameUtil;
using UnityEngine;

public class ShapesSoundComposition : MonoBehaviour
{
    [Header("SHAPE COLOR ARRAY")]
    public string[] shapesColors = new string[] { "materiale albastre", "materiale galbene", "materiale mov", "materiale portocalii", "materiale rosii", "materiale roz", "materiale verzi" };
    [Header("SHAPE FORM ARRAY")]
    public string[] shapeForms = new string[] { "de forma triunghiulara", "de forma patrata", "de forma dreptunghiulara", "de forma circulara" };


    Randomizer shapeColorsRandomnes;
    Randomizer shapeFormsRandomnes;

    public void Awake()
    {
        // Built in Awake so MakeSequence can be called from another object's Start.
        shapeColorsRandomnes = new Randomizer(shapesColors);
        shapeFormsRandomnes = new Randomizer(shapeForms);
    }

    public void Start()
    {
    }

    public string[] MakeSequence()
    {
        if (!shapeColorsRandomnes.randomRule.hasNumbersLeft())
        {
            shapeColorsRandomnes.randomRule.Reset();
        }

        if (!shapeFormsRandomnes.randomRule.hasNumbersLeft())
        {
            shapeFormsRandomnes.randomRule.Reset();
        }

        string color = shapesColors[shapeColorsRandomnes.getRandom(false)];
        string form = shapeForms[shapeFormsRandomnes.getRandom(false)];
        // return string clip names
        return new string[] 
        { 
            color, 
            form, 
            shapeColorsRandomnes.randomRule.getLastBlock().ToString(),                // color index
            shapeFormsRandomnes.randomRule.getLastBlock().ToString()                  // form index
        };
    }
}
