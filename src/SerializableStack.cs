/*
 * A generic Stack that implements Unity's serialization callbacks with empty bodies, so both hooks
 * do nothing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[Serializable]
public class SerializableStack<T> : Stack<T>, ISerializationCallbackReceiver
{
    void ISerializationCallbackReceiver.OnBeforeSerialize()
    {
    }

    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
    }
}
