/*
 * Persistent scene loader that can preload a scene without showing it and switch to it later.
 * LoadAsync starts loading with activation held back and records the operation in asyncs. MoveTo
 * reuses that record, or preloads first when there is none or it already finished, then allows
 * activation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

[DisallowMultipleComponent] // 重複登録の禁止
public class MySceneManager : SingletonMonoBehaviour<MySceneManager> {

	// Sceneの登録
	public Dictionary<string, AsyncOperation> asyncs = new Dictionary<string, AsyncOperation> ();



	protected void Awake() {
		if (this != Instance) {
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Sceneの読み込み
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	public void MoveTo(string sceneName) {
		StartCoroutine (MoveToAsync(sceneName));
	}

	public void LoadAsync(string sceneName) {
		StartCoroutine (LoadingAsync (sceneName));
	}

	private IEnumerator LoadingAsync(string sceneName) {

		AsyncOperation async = SceneManager.LoadSceneAsync (sceneName);

		async.allowSceneActivation = false;

		asyncs [sceneName] = async;

		// With activation held back, Unity stops progress at 0.9, so this loop ends once the scene
		// is ready to switch to.
		while (async.progress < 0.9f) {
			yield return new WaitForEndOfFrame ();
		}
	}

	// 非同期処理
	private IEnumerator MoveToAsync(string sceneName) {

		if (!asyncs.ContainsKey (sceneName) || asyncs [sceneName].isDone) {
			yield return StartCoroutine (LoadingAsync (sceneName));
		}
		
		yield return new WaitForSeconds(0f);
		asyncs [sceneName].allowSceneActivation = true;
	}



}
