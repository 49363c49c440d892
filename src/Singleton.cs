/// <summary>
/// Gives one shared T per type through Instance, created by a nested class's static field
/// initializer on first access. The protected constructor throws once an instance exists.
/// </summary>
public class Singleton<T> where T : new()
{
    protected Singleton()
    {
        if (Singleton<T>.Instance != null)
        {
            throw new System.Exception("You have tried to create a new singleton class where you should have instanced it. Replace your \"new class()\" with \"class.Instance\"");
        }
    }

    public static T Instance
    {
        get
        {
            return SingletonCreator.instance;
        }
    }

    private class SingletonCreator
    {
        static SingletonCreator()
        {

        }
        internal static readonly T instance = new T();
    }
}
