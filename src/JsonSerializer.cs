using Newtonsoft.Json;

public class JsonSerializer<T> : ISerializer<T>
{
    public T DeserializeFromString(string data)
    {
        // Malformed JSON throws from Newtonsoft; nothing here catches it.
        return JsonConvert.DeserializeObject<T>(data);
    }
}
