/*
 * Builds random player names from three comma-separated word lists loaded from Resources. It keeps
 * one lazily created shared instance. InitLoad must run before GetRandomName, since the arrays
 * stay null until then.
 */
using UnityEngine;

public class KPlayerNameMgr {
	
	private static KPlayerNameMgr _this;
	public string[] surNameArr;
	public string[] partName1Arr;
	public string[] partName2Arr;


	private KPlayerNameMgr(){

	}

	public static KPlayerNameMgr Instance{

		get{
			if(_this == null){
				_this = new KPlayerNameMgr();

			}
			return _this;

		}


	}

	public void InitLoad(){

		// Split keeps empty entries, so a trailing comma adds an empty string that a name can
		// draw.
		string data = ((TextAsset)Resources.Load(@"CommData/char_surname")).text;
		surNameArr = data.Split(',');
		data = ((TextAsset)Resources.Load(@"CommData/char_name_part1")).text;
		partName1Arr = data.Split(',');
		data = ((TextAsset)Resources.Load(@"CommData/char_name_part2")).text;
		partName2Arr = data.Split(',');

	}

	public string GetRandomName(){

		// The int overload of Random.Range excludes its maximum, so each roll is 0 to 99 and "<
		// 50" is an even split. A first roll of 30 gives a surname plus one part. A roll of 70
		// gives both parts in either order. Each of the four shapes has a one-in-four chance.
		int nameLocIndex = Random.Range(0, 100);
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		if(nameLocIndex < 50){
			nameLocIndex = Random.Range(0, 100);
			stringBuilder.Append(surNameArr[Random.Range(0, surNameArr.Length)]);
			if(nameLocIndex < 50){
				stringBuilder.Append(partName1Arr[Random.Range(0, partName1Arr.Length)]);
			}else{
				stringBuilder.Append(partName2Arr[Random.Range(0, partName2Arr.Length)]);
			}
			 
		}else{
			nameLocIndex = Random.Range(0, 100);
			if(nameLocIndex < 50){
				stringBuilder.Append(partName1Arr[Random.Range(0, partName1Arr.Length)]);
				stringBuilder.Append(partName2Arr[Random.Range(0, partName2Arr.Length)]);	
			}else{
				stringBuilder.Append(partName2Arr[Random.Range(0, partName2Arr.Length)]);	
				stringBuilder.Append(partName1Arr[Random.Range(0, partName1Arr.Length)]);
			}
		}

		return stringBuilder.ToString();
	}
	


}
