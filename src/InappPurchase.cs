/*
 * Runs the car selection screen. It spawns one prefab from Players at CarPosition, shows its price
 * (its index times 5000), and shows Play or Buy depending on an unlock flag in PlayerPrefs keyed
 * by the prefab's name. Buying takes the price off the "PlayerScore" balance and sets that flag.
 * Play stores the chosen index and loads the "LevelSelect" scene.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;
public class InappPurchase : MonoBehaviour {

	public GameObject[] Players;
	public GameObject NotEnoughMoney;
	public GameObject BuyWindow;
	public Text TotalScore,CarPrice;
	public GameObject Play,Buy;
	public Transform CarPosition;
	/// <summary>
	/// Index into Players of the car on show; starts at the first prefab.
	/// </summary>
	private int SelectedCarIndex = 0;
	/// <summary>
	/// Spawned instance of the car on show; replaced on every ActiveCar call.
	/// </summary>
	private GameObject Player;

    void Start()
    {
        // Writes the unlock flag for key "Car_1" on each start.
        PlayerPrefs.SetInt("Car_1", 1);         
        ActiveCar (SelectedCarIndex);                      
		ShowCarInfo ();
	}
	void Update(){
		// Refreshed each frame, so the shown balance follows purchases.
		TotalScore.text = PlayerPrefs.GetInt ("PlayerScore").ToString ();
	}
	public void ActiveCar(int index)
	{	
        // Removes the previously spawned car first, so only one shown car exists.
        Destroy(Player);     
		Player = Instantiate (Players [index], CarPosition.position, CarPosition.rotation);

        ShowCarInfo ();
		string carName = Players [SelectedCarIndex].name;
		// A missing key reads as 0, so a car with no stored flag counts as locked.
		bool carUnlocked  = PlayerPrefs.GetInt (carName)==1;
		if(carUnlocked){
			
			Play.SetActive (true);
			Buy.SetActive (false);
		
		}else{
			
			Play.SetActive (false);
			Buy.SetActive (true);

		}
	}
	public void NextBtn(){

		// Wraps forward: with four cars, index 3 goes back to 0.
		if(SelectedCarIndex>=0 && SelectedCarIndex<Players.Length-1)	  
		{ 
			SelectedCarIndex ++;	
            ActiveCar (SelectedCarIndex);
		}else{
			SelectedCarIndex=0;
			ActiveCar (SelectedCarIndex);
		} 
	}
	public void BackBtn(){
		
		// Wraps backward: index 0 goes to Players.Length-1.
		if(SelectedCarIndex>0 && SelectedCarIndex<=Players.Length-1)	  
		{ 
			SelectedCarIndex --;	
			ActiveCar (SelectedCarIndex);
		}else{
			SelectedCarIndex= Players.Length-1;
			ActiveCar (SelectedCarIndex);
		} 

	}
	 public void Playbtn()
	{
		// Saves the choice under "SelectedCarIndex" before the scene changes.
		PlayerPrefs.SetInt( "SelectedCarIndex",SelectedCarIndex);
		SceneManager.LoadScene ("LevelSelect");
		StartApp.StartAppWrapper.showAd();
        StartApp.StartAppWrapper.loadAd();
    }
	public void BuyBtn()
	{
		BuyWindow.SetActive (true);
	}
	public void BuyNow()
	{
		int currentMoney = PlayerPrefs.GetInt("PlayerScore");	
		//Check if PlayerScore are greater than 5000 *SelectedCarIndex
		if(currentMoney>5000*SelectedCarIndex)
		{	
			currentMoney -= 5000*SelectedCarIndex;	
			PlayerPrefs.SetInt ("PlayerScore", currentMoney);	
			BuyWindow.SetActive (false);

			string carName = Players [SelectedCarIndex].name;					
			// Sets the same name-keyed flag that ActiveCar reads, so the refresh below swaps Buy
			// for Play.
			PlayerPrefs.SetInt (carName,1);
			ActiveCar (SelectedCarIndex);
		}
		else
		{	
			BuyWindow.SetActive (false);
			NotEnoughMoney.SetActive (true);
				
		}
	}
	public void BuyLater()
	{
		BuyWindow.SetActive (false);
	}

	public void CloseNotEnoughMoney()
	{
		NotEnoughMoney.SetActive (false);
	}
	public void ShowCarInfo()
	{		
		// Example: index 3 shows 15000, and index 0 shows 0.
		int carPrice = SelectedCarIndex*5000;
		CarPrice.text= carPrice.ToString();
	}
}
