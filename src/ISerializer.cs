public interface ISerializer<T>
{
    T DeserializeFromString(string data);
}
