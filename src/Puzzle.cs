/*
 * Runs a 3-by-3 sliding puzzle: squares marks the empty cell, and pieces holds each cell's object,
 * null where empty. PushButton slides a piece beside the gap, swaps both arrays, then spells the
 * board from piece names and starts the cut scene on a match with answer.
 */
using UnityEngine;


public class Puzzle : MonoBehaviour {

	/// <summary>
	/// Cells are numbered 0 to 8 row by row, and true marks the empty one. Start puts the gap at 8,
	/// so pieces[8] must start null to match.
	/// </summary>
	private bool[] squares = new bool[9] ;
	
	//答え
	private string answer = "01234567x";
	
	//画像
	public GameObject[] pieces;

	private bool isMoving ;
	private float time;

	public GameObject cutScene;
	public GameObject panelCanvas	;
	public GameObject cameraManager;
	public string cameraName;
	public GameObject uiController;

	public string cutSceneName = "Room013GetZippo";

	void Start () {
		//空きマスをつくる。
		squares[8] = true;
	}

	//Cameraに映ったXボタンで呼び出す
	public void Cancel () {
		panelCanvas.SetActive(false);
		cameraManager.GetComponent<CameraManager>().ChangeCamera(cameraName);
		uiController.SetActive(true);
	}


	/// <summary>
	/// ピース移動中の入力待ち時間を管理する
	/// </summary>
	void Update () {
		if(isMoving){
			time += Time.deltaTime;
			// The 0.3-second lock outlasts the 0.25-second slide, so a piece finishes moving
			// before the next press is taken.
			if(time >= 0.3){
				time = 0;
				isMoving = false;
			}
		}
	}

	/// <summary>
	/// パズルのボタンが押されたときに使われる関数
	/// </summary>
	/// <param name="number"></param>
	public void PushButton(int number){
		if(pieces[number] == null){
			return;
		}
		if(isMoving){
			return;
		}
		isMoving = true;

		//空きマスの位置情報を取得
		int position = Search(number);
		//移動させるゲームオブジェクトを取得
		GameObject moveObj = pieces[number];

		//空きマスの方向へピースを移動させる
		switch(position){
			// Example: pressing cell 5 with the gap at 8 gives 3, so the piece slides down 0.478
			// into slot 8. With no gap beside it, Search gives 0, nothing slides, and the swap
			// writes the piece back into its own slot.
			case -3:
				iTween.MoveAdd(moveObj, iTween.Hash("y", 0.478, "time", 0.25, "islocal", true, "easeType", "linear"));
				break;
			case 3:
				iTween.MoveAdd(moveObj, iTween.Hash("y", -0.478, "time", 0.25, "islocal", true, "easeType", "linear"));
				break;
			case -1:
				iTween.MoveAdd(moveObj, iTween.Hash("x", 0.79, "time", 0.25, "islocal", true, "easeType", "linear"));
				break;
			case 1:
				iTween.MoveAdd(moveObj, iTween.Hash("x", -0.79, "time", 0.25, "islocal", true, "easeType", "linear"));
				break;
		}

		//ゲームオブジェクトの参照を入れ替える
		pieces[number] = null;
		pieces[number + position] = moveObj;
		//配列のtrue,falseを入れ替える
		squares[number] = true;
		squares[number + position] = false;
		SingletonMonoBehaviour<SoundManager>.Instance.Play("jya04");

		//絵柄を文字列へ変換
		string str = string.Empty;
		for(int i=0; i<pieces.Length; i++){
			if(pieces[i] == null){
				// Example: pieces named 0 to 7 in order with the gap last spell 01234567x.
				str += "x";	// 空白は、"x"で文字列とする
			}else{
				str += pieces[i].name;
			}
		}

		//並んだ画像の順番があってるかを判定し演出に進む
		if(answer == str){
			panelCanvas.SetActive(false);		//Cameraの中に表示されているic_puzzle_mexを非表示にする
			cutScene.GetComponent<CutScene>().SetStart(cutSceneName);	//演出の開始
		}
	}



	/// <summary>
	/// 空きマスを探してきてその位置情報を返す
	/// </summary>
	/// <returns></returns>
	private int Search(int number){
		//1行上のマスに空きマスがあるか判別
		try{
			// Indices outside 0 to 8 throw and are caught, so that direction is skipped. The % 3
			// checks stop left and right moves from wrapping onto another row.
			if(squares[number - 3]){
				//上にあるなら-3を返す。
				return -3;
			}
		}catch(System.Exception){
		}
		//1行下のマスに空きマスがあるか判別
		try{
			if(squares[number + 3]){
				//下にあるなら3を返す。
				return 3;
			}
		}catch(System.Exception){
		}
		//一つ前のマスに空きマスがあるか判別
		try{
			if(number % 3 != 0 && squares[number - 1]){
				//一つ前のマスにあるなら-1
				return -1;
			}
		}catch(System.Exception){
		}
		//一つ後のマスに空きマスがあるか判別
		try{
			if(number % 3 != 2 && squares[number + 1]){
				//一つ後のマスにあるなら1
				return 1;
			}
		}catch(System.Exception){
		}
		return 0;	// 該当なしの場合は、0を返す
	}
}
