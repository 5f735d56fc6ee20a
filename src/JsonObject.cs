/*
 * Generic serializable envelope holding a code, a message and a typed response.
 */
using System;

[Serializable]
public class JsonObject<T>
{
    public string code;
    public T response;
    public string message;
}
