/*
 * Builds the level-select grid. Init makes one button per level, packs the buttons into pages of
 * CountInGroup cloned from PrefabBlock, and shows only the first page. Swipe flips between pages,
 * and OpenLevels unlocks buttons from saved progress. Picking a level stores it in PlayerData and
 * loads the Game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;


public class LevelsPopup : MonoBehaviour
{
	public RectTransform Levels;
	public LevelButton PrefabBtn;
	public GridLayoutGroup PrefabBlock;
	public List<LevelButton> lvl_buttons;
	public Button Forw;
	public Button Prew;
	[SerializeField]private bool openAllLevels; 
	private float Spacing;
	public int CountInGroup = 15;
	private float[] buttonXposs;

	public List<GameObject> Blocks;
	public int currentBlock = 0;
	GridLayoutGroup GLG_Block;

	public int CountLevels;

	public void Init ()
	{
      
		Forw.interactable = true;
		Prew.interactable = false;

		lvl_buttons = new  List<LevelButton> ();

		GLG_Block = Instantiate<GridLayoutGroup> (PrefabBlock);
		GLG_Block.transform.SetParent (Levels);
		GLG_Block.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
		GLG_Block.transform.localScale = Vector3.one;
		GLG_Block.name = "Block_1";
		GLG_Block.gameObject.SetActive (true);

		Blocks.Add (GLG_Block.gameObject);

		// c numbers the pages for their names; page 1 already exists.
		int c = 1;
		for (int i = 1; i <= CountLevels; i++) {
			LevelButton levelButton = Instantiate<LevelButton> (PrefabBtn);
			levelButton.transform.SetParent (GLG_Block.transform);
			levelButton.transform.localScale = Vector3.one;
			// Buttons get a zero-based index, so level 1 is index 0.
			levelButton.Set (i - 1);
			// A new page starts after every CountInGroup-th button unless that button is the last
			// one, so no empty page is left. With 40 levels and 15 per page, the pages hold 15, 15
			// and 10; with 30 levels there are only two pages.
			if (i % CountInGroup == 0 && i != 0 && i != CountLevels) {
				c++;
				GLG_Block = Instantiate<GridLayoutGroup> (PrefabBlock);
				GLG_Block.transform.SetParent (Levels);
				GLG_Block.transform.localScale = Vector3.one;
				GLG_Block.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
				GLG_Block.name = "Block_" + c;
				GLG_Block.gameObject.SetActive (false);
				
				Blocks.Add (GLG_Block.gameObject);
			}
			
			lvl_buttons.Add (levelButton);
		}
        OpenLevels();
	}

	public void Swipe (int dir)
	{
		// Going forward from the last page wraps to the first. The buttons below are disabled on
		// the first and last page.
		currentBlock += dir;
		currentBlock %= Blocks.Count;
		
		foreach (var block in Blocks) {
			block.SetActive (false);
		}
		
		Blocks [currentBlock].SetActive (true);
		Prew.interactable = currentBlock != 0;
		Forw.interactable = currentBlock != Blocks.Count - 1;
	}

	public void OpenLevels ()
	{
        // Buttons whose index is below saved are opened, so a highestLevel of 3 opens indices 0 to
        // 2. Init must have filled lvl_buttons first.
        int saved = 0;
        if (openAllLevels)
            saved = CountLevels;
        else
            saved = PlayerData.Instance.highestLevel;
		
		for (int i = 0; i < CountLevels; i++) {
            lvl_buttons[i].Open = i < saved;
		}
		
	}

    public void LoadLevel(int lvl)
    {
		PlayerData.Instance.missionLevel = lvl;
		Loading.LoadLevel("Game");
    }
	[ContextMenu("Clear")]
	public void ClearData(){
		PlayerPrefs.DeleteAll();
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {

		}
	}

	public void Quit ()
	{
		Application.Quit ();
	}

	#region Activation
	public void Show () {
		GetComponent<Popup> ().Show ();
	}

	public void Close () {
		GetComponent<Popup> ().Close ();
	}
	#endregion
}
