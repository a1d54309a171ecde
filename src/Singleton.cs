using UnityEngine;

// Mono Singleton 상속받는 방식 - 게임 오브젝트가 꼭 필요한 경우에.
// 제네릭 스태틱하게 가면 게임 오브젝트를 직접 만들어줘야한다.
public class Singleton<T> : MonoBehaviour where T : Component {
    private static T instance;
    private static bool isCreated = false;
    public static T Instance {
        get {
            // Uses an existing scene component first. Otherwise it creates an object named after
            // the type, without DontDestroyOnLoad.
            if(instance == null) {
                instance = FindObjectOfType<T>();
                if(instance == null) {
                    Debug.Log("HERE?" + typeof(T).Name);
                    GameObject obj = new GameObject(typeof(T).Name);
                    instance = obj.AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
