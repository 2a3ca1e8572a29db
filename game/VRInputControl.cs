/*
 * Holds a value that resets to restoreableValue after each read when shouldRestoreAfterGet is set,
 * so a set value is read once.
 */
using UnityEngine;

public class VRInputControl<PassedType> {
	PassedType currentValue;
	public bool shouldRestoreAfterGet;
	public PassedType restoreableValue;
	public PassedType Value { 
		get {
			PassedType ret = currentValue;
			if(shouldRestoreAfterGet){
				currentValue = restoreableValue;
			}
			return ret;
		} 
		set {
			currentValue = value;
		} 
	
	}
}
