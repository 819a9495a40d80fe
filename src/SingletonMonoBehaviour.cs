using UnityEngine;

/// <summary>
/// シングルトンな MonoBehaviour
/// シングルトンにしたい場合、クラスの定義を public class Singleton : SingletonMonoBehaviour<Singleton> とする
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;
	public static T Instance
	{
		get
		{
			//すでにインスタンス化しているかを判定する
			if(instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
				if(instance == null) {
					Debug.LogError(typeof(T)+ "is nothing");
				}
			}
			return instance;
		}
	}
}
