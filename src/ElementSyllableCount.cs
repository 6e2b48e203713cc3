/*
 * Holds an inspector-set syllable count that other code can only read.
 */
using UnityEngine;

public class ElementSyllableCount : MonoBehaviour
{
    [SerializeField]
    int syllableCount;

    public int SyllableCount
    {
        get { return syllableCount; }
        private set { syllableCount = value; }
    }
}
