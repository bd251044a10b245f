/*
 * A generic Dictionary subclass that adds serialized key and value lists and implements Unity's
 * serialization callback interface.
 */
using System.Collections.Generic;
using UnityEngine;

public class SerializableDictionary<TK,TV> : Dictionary<TK,TV>, ISerializationCallbackReceiver {  
    [SerializeField] List<TK> _keys;  
    [SerializeField] List<TV> _values;  
	
    public void OnBeforeSerialize() {
	}
	
	public void OnAfterDeserialize() {
	}
}
