/*
 * Character store page. It lists each character under Content with its level and a buy or select
 * button, and lets the player buy, select or upgrade characters with the coins held in Library.
 * While open it scrolls on its own between preset positions to show the characters. Buying and
 * upgrading go through Msgbox: the item and its price are kept in FormBuy, and the Yes/No callback
 * applies them when the box closes. Any buy or upgrade tap, or closing, stops the auto-scroll, and
 * ClosePage resets it on every second call.
 */
using UnityEngine;

using UnityEngine.UI;



public class Store : MonoBehaviour {

	Animator anim;

	Buttons buttons;
	Text Coins;

	ScrollRect scrollrect;

	Transform Content;

	/// <summary>
	/// Normalized vertical scroll positions the auto-scroll moves between; it starts at index 1, so
	/// it needs at least two entries.
	/// </summary>
	public float[] PointReviewCharacters;
	public float WaitReview;
	float CountWaitTime;
	int CountIndexPoints = 1;
	/// <summary>
	/// Used as the Lerp factor toward the current position, so each frame covers the rest of the
	/// way to the target. For example, 0.9 with target 0.5 from 1 gives 0.95.
	/// </summary>
	public float SpeedMoveCharacter;

	bool IsCancelAutoReview = true;
	bool IsNextReview = true;
	bool FirstReview = true;
	bool IsOpen;

	bool IsCompleteOpen;

	public Sprite GreenButton;

	public Sprite YellowButton;

	/// <summary>
	/// Holds the pending purchase or upgrade between the Yes/No prompt and its callback. It is
	/// filled just after Show, which works because the callback runs only when the box closes.
	/// </summary>
	static class FormBuy{

		public static string name;
		public static int cost;

	}

	public void CancelAutoReview(){

		IsCancelAutoReview = true;
	}


	void ResetAutoReview(){

		scrollrect.normalizedPosition = new Vector2(0, 1);

		CountIndexPoints = 1;

		CountWaitTime = 0;

		// Closed before the first arrival: the wait that OnOpen halved is doubled back.
		if(FirstReview)
			WaitReview *= 2;

		IsNextReview = FirstReview = true;
	}

	void Start () {

		// ActiveCharacter is queried with false and, if that returns false, called with true, so
		// this fixed character is always unlocked.
		if(!Library.ActiveCharacter("Ssj Goku", false)){
			Library.ActiveCharacter("Ssj Goku", true);
		}

		anim = GetComponent<Animator>();

		buttons = transform.parent.FindChild("Buttons").GetComponent<Buttons>();
		Coins = transform.FindChild("Coins").FindChild("Text").GetComponent<Text>();

		Content = transform.FindChild("ScrollRect").FindChild("Content");

		scrollrect = Content.transform.parent.GetComponent<ScrollRect>();

		SetActiveButtons(false);

		SetStateItems();
	}

	void Update () {

		if(IsCancelAutoReview)
			return;

		CountWaitTime += Time.deltaTime;

		if(CountWaitTime >= WaitReview){

			// Ping-pongs through the points. With three points the order is 1, 2, 1, 0, 1, and so
			// on, with the direction turned at each end.
			float PosY = PointReviewCharacters[CountIndexPoints];

			scrollrect.normalizedPosition = Vector2.Lerp(new Vector2(0, PosY), scrollrect.normalizedPosition, SpeedMoveCharacter);

			float Distance = Mathf.Abs(scrollrect.normalizedPosition.y- PosY);

			// Counts as arrived within 0.001; the wait timer then restarts before the next move.
			if((Distance <= 0.001f)){

				CountWaitTime = 0;

				if(FirstReview){

					FirstReview = false;

					WaitReview *= 2;
				}

				if(CountIndexPoints == 0){

					IsNextReview = true;

				}else if(CountIndexPoints == PointReviewCharacters.Length-1){

					IsNextReview = false;

				}

				if(IsNextReview){
					CountIndexPoints++;
				}else{
					CountIndexPoints--;
				}

			}
		}
	}

	void ClosePage(){

		IsOpen = !IsOpen;

		if(!IsOpen){

			anim.enabled = false;

			ResetAutoReview();

			buttons.OnOpen();
			
		}
	}

	void SetbtonOpen(){

		IsCompleteOpen = !IsCompleteOpen;

		SetActiveButtons(IsCompleteOpen);
	}

	void SetActiveButtons(bool set){
		
		for(int i=0; i < transform.childCount; i++){
			
			Transform child = transform.GetChild(i);
			
			Button bt = child.GetComponent<Button>();
			
			if(bt){
				
				bt.interactable = set;
				
			}
			
			int ChildCount = child.childCount;
			
			if(ChildCount != 0){
				
				for(int y=0; y < ChildCount; y++){
					
					Button btchild = child.GetChild(y).GetComponent<Button>();
					
					if(btchild){

						btchild.interactable = set;
						
					}
				}
			}
		}
		
	}

	/// <summary>
	/// Unowned items are left unchanged, so their button text still shows the price that
	/// BuyorSelected reads.
	/// </summary>
	void SetStateItems(){

		for(int i=0; i < Content.childCount; i++){

			string name = Content.GetChild(i).name;

			Image Img = Content.GetChild(i).FindChild("BuyorSelected").GetComponent<Image>();

			Text txt = Img.transform.FindChild("Text").GetComponent<Text>();

			Text level = Img.transform.parent.FindChild("Level").GetComponent<Text>();

			// LevelCharacter is read with -1 here and written with a level in CallbackUpgrade.
			level.text = "Level" + Library.LevelCharacter(name, -1);

			if(Library.ActiveCharacter(name, false)){

				if(Library.CurrentCharacter.Equals(name)){

					Img.sprite = GreenButton;

					txt.text = "Selected";

				}else{

					Img.sprite = YellowButton;

					txt.text = "Select";
				}
			}
		}
	}

	public void BuyorSelected(string name){

		CancelAutoReview();

		MainAudio.Instance.SoundClick();

		if(Library.CurrentCharacter == name){
			return;
		}


		if(Library.ActiveCharacter(name, false)){

			Library.CurrentCharacter = name;

			SetStateItems();

		}else{

			try{
				
				// The price comes from the button's own text. For example, "$500" gives 500, while
				// a missing child or non-numeric text falls into the catch below.
				string sCost = Content.FindChild(name).FindChild("BuyorSelected").FindChild("Text").GetComponent<Text>().text;
				
				int Cost = int.Parse(sCost.Replace("$",string.Empty));
				
				if(Library.Coins < Cost){
					
					Msgbox.Instance.Show("You don't have enough coins to buy.",MsgboxButtons.OK, MsgboxStatus.Error);
					return;
				}
				
				Msgbox.Instance.Show("Do you really want to buy!", MsgboxButtons.YesNo, CallbackBuyItems);
				
				FormBuy.cost = Cost;
				FormBuy.name = name;
				
			}catch{
				
				Msgbox.Instance.Show("This character is not currently sold in this version.",MsgboxButtons.OK, MsgboxStatus.Error);
				return;
			}
		}
	}



	void CallbackBuyItems(bool IsYes){

		if(!IsYes) return;

		Library.ActiveCharacter(FormBuy.name, true);

		Library.Coins -= FormBuy.cost;

		UpdateCoins();

		SetStateItems();
	}

	public void Upgrade(string name){

		CancelAutoReview();

		MainAudio.Instance.SoundClick();


		if(!Library.ActiveCharacter(name, false)){
			return;
		}

		int LevelC = Library.LevelCharacter(name, -1);

		// Level 10 is the cap, so upgrades stop there.
		if(LevelC == 10){

			Msgbox.Instance.Show("You upgraded to maximum.",MsgboxButtons.OK, MsgboxStatus.Information);
			return;
		}


		// For example, level 3 costs 3000 coins, and the prompt offers 15% more damage.
		int Cost = LevelC * 1000; 

		if(Library.Coins < Cost){

			Msgbox.Instance.Show("You do not have enough coins to upgrade.", MsgboxButtons.OK, MsgboxStatus.Error);
			return;
		}

		Msgbox.Instance.Show("Do you really want to pay "+Cost+" coins to increase "+ LevelC *5+"% damages?", MsgboxButtons.YesNo, CallbackUpgrade);

		FormBuy.name = name;

		FormBuy.cost = Cost;
	}	

	void CallbackUpgrade(bool IsYes){

		if(!IsYes) return;

		// The integer form of Range excludes 2, so the result is 0 or 1 and the upgrade succeeds
		// half the time.
		int Chance = Random.Range(0, 2);

		if(Chance == 1){

			int LevelC = Library.LevelCharacter(FormBuy.name, -1) + 1;

			Library.LevelCharacter(FormBuy.name, LevelC);

			Msgbox.Instance.Show("Upgrade successfully.", MsgboxButtons.OK, MsgboxStatus.Information);

		}else{  

			Msgbox.Instance.Show("Upgrade failed.", MsgboxButtons.OK, MsgboxStatus.Error);

		}

		// The cost is paid whether the upgrade succeeds or fails.
		Library.Coins -= FormBuy.cost;

		UpdateCoins();

		SetStateItems();	
	}

	public void OnClose(){

		CancelAutoReview();

		MainAudio.Instance.SoundClick();

		anim.Play("Close", 0, 0);

	}

	public void OnOpen(){

		// Halves on every open, and the first arrival (or a close before it) doubles it back.
		WaitReview /=2;

		IsCancelAutoReview = false;

		anim.enabled = true;

		anim.Play("Open", 0, 0);

		UpdateCoins();

		IsCancelAutoReview = false;

	}

	void UpdateCoins(){

		// Padded to at least two digits, so 5 coins shows as "05".
		Coins.text = Library.Coins.ToString("00");

	}
}
