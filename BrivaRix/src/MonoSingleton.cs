using UnityEngine;

/// <summary>
/// 组件单例：找到或创建场景中唯一挂着T的物体，切换场景时保留
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed instance compares equal to null, so it is found or created again.
            if (instance == null)
            {
                instance = Object.FindObjectOfType<T>();
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                Object.DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
}
