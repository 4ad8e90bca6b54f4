/*
 * Runs a two-button mode menu where the second (dark) button stays locked until an in-app purchase
 * ticket for PuzzleMode.A is found. Start looks up the components and either unlocks at once from
 * the saved purchase or schedules the purchase dialog. Update then steps a small state machine
 * over the shared dialog: it returns early while the dialog runs, and it fetches ticket info and
 * then product info before settling at Ready. Button flags become Invoke calls by method name, and
 * axis presses switch the highlighted button only after unlocking.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.PSM;
using UnityEngine.PSM.Environment;
using UnityEngine.PSM.Internal;
using UnityEngine.PSM.Services;

public class Scene_Mode_Select : MonoBehaviour
{
	public GameObject[] Buttons;
	
	public GameObject LightSpirit;
	public GameObject DarkSpirit;
	
	public GameObject ErrorText;
	public GameObject HardText;
	
	//variables
	TextMesh_StringFromLanguage errorText;
	TextMesh_StringFromLanguage hardText;
	TextMesh errorTextRend;
	
	string targetScene;
	
	List<Collider_Button> buttons;
	
	ModeSpiritAnimate lightAnim;
	ModeSpiritAnimate darkAnim;
	
	ModeTextAnimate lightText;
	ModeTextAnimate darkText;
	
	InAppPurchaseDialog dialog;
	/// <summary>
	/// Static, so this flag is shared by all instances and keeps its value across scene loads;
	/// StartPSMIAP resets it.
	/// </summary>
	static bool dialogIsBusy;
	DialogSequence dialogSequence;
	InAppPurchaseCommand actionCommand;
	string actionLabel;
	bool actionTicketIsOK;
	int actionTicketCount;
	
	public GUISkin mySkin;
	
	/// <summary>
	/// Set at the end of Update, so the dialog state machine is skipped on the first frame.
	/// </summary>
	bool hasBeenRunOnce = false;
	/// <summary>
	/// While true, UpdateAxis returns without touching the press flags and PrepareHard does
	/// nothing.
	/// </summary>
	bool hardModeLocked = true;
	
	float xAxisPrev = 0;
	float xAxisCurr = 0;
	float yAxisPrev = 0;
	float yAxisCurr = 0;
	bool xJustPressed = false;
	bool yJustPressed = false;
	
	void Start()
	{
		errorText = ErrorText.GetComponent<TextMesh_StringFromLanguage>();
		hardText = HardText.GetComponent<TextMesh_StringFromLanguage>();
		errorTextRend = ErrorText.GetComponent<TextMesh>();
		
		buttons = new List<Collider_Button>();
		for(int i = 0; i < Buttons.Length; i++)
		{
			buttons.Add(Buttons[i].GetComponent<Collider_Button>());
		}
		
		// Index 0 is the light entry and index 1 the dark entry, so Buttons needs at least two
		// elements.
		buttons[0].GetEntered();
		buttons[1].IgnoreInput = true;
	
		lightAnim = LightSpirit.GetComponent<ModeSpiritAnimate>();
		darkAnim = DarkSpirit.GetComponent<ModeSpiritAnimate>();
		
		lightText = Buttons[0].GetComponent<ModeTextAnimate>();
		darkText = Buttons[1].GetComponent<ModeTextAnimate>();
		
		// When the purchase is already saved, no dialog is created and dialogSequence keeps its
		// default of Stop, so Update never polls a dialog.
		if(!SaveManager.ModePurchased(SaveManager.PuzzleMode.A))
		{	
			if(dialog == null)
				dialog = new InAppPurchaseDialog();
			
			Invoke("StartPSMIAP", 0.2f);
		}
		else
		{
			UnlockHardMode();
			SetHardModePlayable();
		}
	}
	
	void Update()
	{
		if(Input.GetKey(KeyCode.A))
		{
			SaveManager.RemovePurchaseMode();
		}
		
		bool actionIsFinished = false;
		
		if(hasBeenRunOnce)
		{
			// While the dialog runs, Update returns before any button handling, so the menu
			// ignores input; actionIsFinished is true only on the frame the dialog stops.
			if(dialogIsBusy)
			{
				if(dialog.State == CommonDialogState.Running)
				{
					return;
				}
				else
				{
					dialogIsBusy = false;
					actionIsFinished = true;
				}
			}
			
			switch(dialogSequence)
			{
				case DialogSequence.Stop:
					break;
				case DialogSequence.Start:
					if(actionIsFinished)
					{
						if(dialog.Result!= CommonDialogResult.OK)
						{
							ShowErrorMessage("connection_error");
							dialogSequence = DialogSequence.Stop;
							break;
						}
						
						// A valid ticket on the first product means it was already bought: the
						// purchase is saved, the button is unlocked and the sequence goes to
						// Ready. With product info alone, the button is still unlocked so the
						// player can choose to buy.
						if(dialog.IsTicketInfoComplete)
						{
							//continue if user has purchased Hard Mode
							if(dialog.ProductList[0].IsTicketValid)
							{
								SaveManager.PurchaseMode(SaveManager.PuzzleMode.A);
								UnlockHardMode();
								dialogSequence = DialogSequence.Ready;
								dialogIsBusy = false;
								return;
							}
						
							if(dialog.IsProductInfoComplete)
							{
								UnlockHardMode();
							}
						}
						
						buttons[0].GetEntered();
					}
				
					// This runs on the same frame a request finishes, so ticket info and then
					// product info are requested back to back. Once both are complete, any pending
					// action result is checked.
					if(!dialog.IsTicketInfoComplete)
					{
						dialog.GetTicketInfo();
						dialogIsBusy = true;
					}
					else if(!dialog.IsProductInfoComplete)
					{
						dialog.GetProductInfo(null);
						dialogIsBusy = true;
					}
					else
					{
						CheckActionResult();
						
						dialogSequence = DialogSequence.Ready;
					}
					break;
				case DialogSequence.Ready:
					break;
				case DialogSequence.Action:
					if(actionIsFinished)
					{
						Debug.Log("Finished an action, result is: "+dialog.Result);
					
						// On error, abort or cancel, the sequence stays at Action with the dialog
						// idle, so nothing more happens until PrepareHard starts a new purchase.
						if(dialog.Result == CommonDialogResult.Error)
						{
							ShowErrorMessage("connection_error");
							
							LockHardMode();
							return;
						}
						else if(dialog.Result == CommonDialogResult.Aborted || dialog.Result == CommonDialogResult.Canceled)
						{
							ShowErrorMessage("not_purchased");
							return;
						}
						
						// Without ticket info the sequence returns to Start, which fetches it and
						// then calls CheckActionResult from its final branch.
						if(dialog.IsTicketInfoComplete)
						{
							CheckActionResult();
							dialogSequence = DialogSequence.Ready;
						}
						else
						{
							dialogSequence = DialogSequence.Start;
						}
					}
					break;
			}
		}
		
		for(int i = 0; i < buttons.Count; i++)
		{
			if(buttons[i].Chosen) //if one of the menu items was clicked
			{
				// A Scene target waits 0.4 seconds and then returns, which skips the axis
				// handling. A Function target names a method of this class, which Invoke calls by
				// string.
				targetScene = buttons[i].MyTarget; // change the target scene
				if(buttons[i].MyTargetType == Collider_Button.TargetType.Scene) // if target type = scene
				{
					Invoke("ChangeScene", 0.4f);
					return;
				}
				else if(buttons[i].MyTargetType == Collider_Button.TargetType.Function)
				{
					Invoke(buttons[i].MyTarget,0f);
					buttons[i].Unchoose();
				}
			}
			
			if(buttons[i].Entered) // if the button is entered
			{
				// Each flag is cleared before its handler is invoked, so each enter or exit fires
				// once.
				buttons[i].Entered = false;
				Invoke(buttons[i].OnEnterFunction,0f);
			}
			
			if(buttons[i].Exited) // if the button is exited
			{
				buttons[i].Exited = false;
				Invoke(buttons[i].OnExitFunction,0f);
			}
		}
		
		UpdateAxis();

		if(xJustPressed||yJustPressed)
		{
			for(int i = 0; i < buttons.Count; i++)
			{
				buttons[i].GetExited();
			}
			
			// A fresh press on either axis, in any direction, flips the highlight between the two
			// buttons.
			if(lightAnim.Active)
			{
				buttons[1].GetEntered();
				
				lightAnim.Active = false;
				lightText.Active = false;
			
				darkAnim.Active = true;
				darkText.Active = true;
			}
			else
			{
				buttons[0].GetEntered();
				
				lightAnim.Active = true;
				lightText.Active = true;
			
				darkAnim.Active = false;
				darkText.Active = false;
			}
		}
		
		hasBeenRunOnce = true;
	}
	
	void UpdateAxis()
	{
		if(hardModeLocked)
			return;
		
		xJustPressed = false;
		yJustPressed = false;
		
		// These lines detect the first frame of a press: holding right gives 1, 1, 1 and counts
		// only on the first frame, when the previous value was 0.
		xAxisPrev = xAxisCurr;
		xAxisCurr = Input.GetAxisRaw("Horizontal");
		if(xAxisCurr != 0 && xAxisPrev == 0)
		{
			xJustPressed = true;
		}
		
		yAxisPrev = yAxisCurr;
		yAxisCurr = Input.GetAxisRaw("Vertical");
		if(yAxisCurr != 0 && yAxisPrev == 0)
		{
			yJustPressed = true;
		}
	}
	
	void ChangeScene()
	{
		Global.ChangeScene(targetScene);
	}
	
	void SetHard()
	{
		lightAnim.Active = false;
		darkAnim.Active = true;
		
		lightText.Active = false;
		darkText.Active = true;
	}
	
	void SetNormal()
	{
		lightAnim.Active = true;
		darkAnim.Active = false;
		
		lightText.Active = true;
		darkText.Active = false;
	}
	
	void PrepareHard()
	{
		if(hardModeLocked)
			return;
		
		if(!SaveManager.ModePurchased(SaveManager.PuzzleMode.A))
		{	
			//PURCHASE HARD MODE
			
			CheckActionStart(InAppPurchaseCommand.Purchase);
			
			dialog.Purchase(dialog.ProductList[0].Label);
			dialogSequence = DialogSequence.Action;
			dialogIsBusy = true;
		}
		else
		{
			SaveManager.myMode = SaveManager.PuzzleMode.A;
			Global.ChangeScene("Cutscene0");
		}
	}
	
	void UnlockHardMode()
	{
		Debug.Log("Hard Mode Unlocked!");
		
		buttons[1].IgnoreInput = false;
		hardModeLocked = false;
		
		darkAnim.Locked = false;
		darkText.Locked = false;
	}
	
	void SetHardModePlayable()
	{
		
		hardText.ChangeKey("mode_hard_have");
			
	}
	
	void LockHardMode()
	{
		Debug.Log("Locking Hard Mode");
		
		// Moves the highlight back to the first button, because the dark one can no longer be
		// selected.
		buttons[1].GetExited();
		
		buttons[1].IgnoreInput = true;
		hardModeLocked = true;
		
		darkAnim.Locked = true;
		darkText.Locked = true;
		
		buttons[0].GetEntered();
		
		lightAnim.Active = true;
		lightText.Active = true;
	}

	void ShowErrorMessage(string key)
	{
		errorText.ChangeKey(key);
	}
	
	void CheckActionStart(InAppPurchaseCommand command)
	{
		InAppPurchaseProduct product = dialog.ProductList[0];
		actionCommand = command;
		actionLabel = product.Label;
		
		actionTicketIsOK = product.IsTicketValid;
		actionTicketCount = product.ConsumableTicketCount;
	}
	
	void CheckActionResult()
	{
		InAppPurchaseCommand command = actionCommand;
		// The command is cleared before it is used, so a result is handled once. When no action is
		// pending (None), as on the first pass through Start, the method returns.
		actionCommand = InAppPurchaseCommand.None;
		if(command == InAppPurchaseCommand.None)
			return;
	
		InAppPurchaseProduct product = dialog.ProductList[actionLabel];
		bool isConsumable = product.TicketType == InAppPurchaseTicketType.Consumable;
		
		// Ownership is counted as 0 or 1, or as the ticket count for consumables. Example: a
		// non-consumable with no valid ticket before and a valid one after gives start 0 and
		// current 1, so diff is 1 and the purchase is saved.
		int start = !actionTicketIsOK ? 0 : isConsumable ? actionTicketCount : 1;
		int current = !product.IsTicketValid ? 0 : isConsumable ? product.ConsumableTicketCount : 1;
		
		bool isPurchase = command == InAppPurchaseCommand.Purchase;
		// A consume command reverses the subtraction, so a drop in the count from 3 to 2 gives
		// diff 1.
		int diff = isPurchase ? current - start : start - current;
		if(diff > 0)
		{
			switch(command)
			{
			case InAppPurchaseCommand.Purchase:
				errorTextRend.color = Color.white;
				ShowErrorMessage("was_purchased");
				SaveManager.PurchaseMode(SaveManager.PuzzleMode.A);
				SetHardModePlayable();
				
				break;
				
			case InAppPurchaseCommand.Consume:
				string str = "You consumed \"" + product.Name + "\"";
				Debug.Log(str);
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Called through Invoke 0.2 seconds after Start. Setting Start here makes the next Update
	/// begin the ticket request.
	/// </summary>
	void StartPSMIAP()
	{
		dialogSequence = DialogSequence.Start;
		dialogIsBusy = false;
	}
	
	//----
	private enum DialogSequence
	{
		Stop,
		Start,
		Ready,
		Action,
	}

}
