/*
 * An ObjectSequence that exposes its saved components as ObjectSequence array.
 */
using UnityEngine;
using EduUtils.Visual;

public class ElementSequence : ObjectSequence {

	public ObjectSequence[] ElementSequences {
		
		get { return SavedComponents as ObjectSequence[]; }
	}

}
