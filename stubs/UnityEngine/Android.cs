// Stand-in for Unity's bridge to the device's Java side. There is no Java here: GetStatic and CallStatic
// answer the type's default, so no app counts as installed.
namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
