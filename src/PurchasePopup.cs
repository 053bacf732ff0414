using UnityEngine;
using System;
using System.Collections.Generic;

#pragma warning disable 387


public class PurchasePopup : MonoBehaviour
{
	#region Element PopUp
	public Texture2D m_TXBackground;
	public Texture2D m_TXPlank;
	public Texture2D[] m_TXPearl;
	public Texture2D m_TXChoice;
	public Texture2D m_TXFade;
	
	public Texture2D BackTexture;
	public Texture2D NextTexture;
	
	
	private GUIStyle CharSelectionTextStyle2; // Button Value;
	
	/// <summary>
	/// Must not exceed the length of m_TabPearls, m_TabFreePearls or m_TXPearl (5 each here), as
	/// all are indexed by product number.
	/// </summary>
	public int NB_PRODUCTS = 5;
	private bool m_IsProductChosen;
	private int m_IdProductChosen;
	#endregion
	
	
	#region Déclaration des variables de fonctionnement
	
	// Variable pour le comportement du bouton d'achats
	private bool m_CanMakePayments;
	private string m_ResultText;
	private bool m_Show;
	private PURCHASE_STATE m_State;

	// Variable Global pour le texte (référence)
	private GameData m_GlobalData;
	private TextManager m_GlobalText;
	
	// Style de texte pour les fenetres
	private GUIStyle m_TextStyle;
	private GUIStyle m_TitleStyle;
	private GUIStyle m_WarningMessageStyle;
	#endregion
	
	// Produits disponnible pour achats avec description
	private List<Product> m_Products;
	
	#region Dimensionnement GUI
	// Dimension des GUI
	private Vector2 BackNextButtonSize;
	private Vector2 BackButtonPos;
	private Vector2 NextButtonPos;
	#endregion
	
	#region String Format Separator + format des nombres
	// Format de Separateur de milliers (uniquement pour mettre un blanc "(anti espace insécable 0xA0)"
	protected string m_SeparatorString;
	protected static string m_StringFormatThousand;
	protected static string m_StringFormatTenThousand;
	protected static string m_StringFormatHundredThousand;
	#endregion
	
	#region Son de la popup
	// Son
		AudioSource m_BackSound;
		AudioSource m_ValidSound;
		AudioSource m_SelectSound;
	#endregion

		// Appel à tapjoy
		GameObject TJManager;
		TapjoyWrapper TJWrapper;
		/// <summary>
		/// Parallel to m_TabFreePearls and the product list: index i is product i. The same index
		/// is sent to PurchaseProduct and used to credit pearls.
		/// </summary>
		private int[] m_TabPearls = {10000, 22500, 50000, 130000, 999999}; 
		/// <summary>
		/// Only displayed as a "free" badge. Nothing in this class credits these amounts.
		/// </summary>
		private int[] m_TabFreePearls = {0, 2000, 12000, 50000, 490000}; 
	
	
	void Start()
	{
		InitPopup();		
	}
	
	/// <summary>
	/// Initialise les données, les produits, les sons et le lien vers tapjoy de la popup
	/// </summary>
	public void InitPopup()
	{
		#region Initialisation Globale
		// exit if no gameobject with name GameData is present
		if (GameObject.Find("GameData") == null)
			return;
		
		// récupération données globales du jeu (sacs, équipements stockés en sauvegardes etc...)
		m_GlobalData = GameObject.Find ("GameData").GetComponent<GameData>();
		m_GlobalText = GameObject.Find ("GameData").GetComponent<TextManager>();
		#endregion

		#region Initialisation Strel
		
			// État de la popup d'achats
			m_Show = false;
			m_IsProductChosen = false;
			m_IdProductChosen = -1;
			m_ResultText = m_GlobalText.GetLocText("BuyPopup_Fail");
			m_State = PURCHASE_STATE.CHECK_CONNEXION;
			
			// Production disponibles, et leur descriptions
			m_Products = new List<Product>();
			for(int i = 0; i < NB_PRODUCTS; i++)
			{
				Product prod = new Product();
				prod.name = m_GlobalText.GetLocText("BuyPopup_BuySize"+(i+1));
				prod.nbPearls = m_TabPearls[i];
				// Filled by PriceReceived. It shows blank until then.
				prod.price = string.Empty; //waiting for connect;
				prod.freePearls = m_TabFreePearls[i];

				m_Products.Add(prod);
			}
			
			
		// Boutons for UI
		BackNextButtonSize = new Vector2(Screen.width*0.25f, Screen.height*0.25f);
		BackButtonPos = new Vector2( 0,Screen.height - BackNextButtonSize.y);
		NextButtonPos = new Vector2( Screen.width - BackNextButtonSize.x ,Screen.height - BackNextButtonSize.y);
		
		// Variable Format Language
		if (m_GlobalData != null)
		{
			m_SeparatorString = m_GlobalText.GetLocText("Numeric_Separator");
		}
		else
		{
			m_SeparatorString = " ";
		}
			
		// With a culture whose group separator is a comma, 22500 formats as "22,500". FormatNumber
		// then swaps the comma for m_SeparatorString, giving "22 500".
		m_StringFormatThousand = "{0:0,000}";
		m_StringFormatTenThousand = "{0:00,000}";
		m_StringFormatHundredThousand = "{0:000,000}";
		
		
			// Son de la popup
			GameObject go = GameObject.Find("BackSound");
			if(go)
				m_BackSound = go.GetComponent<AudioSource>();
			
			go = GameObject.Find("ValidSound");
			if(go)
				m_ValidSound = go.GetComponent<AudioSource>();
			
			go = GameObject.Find("SelectSound");
			if(go)
				m_SelectSound = go.GetComponent<AudioSource>();



			TJManager = GameObject.Find("TapjoyManager");
			if(TJManager)
				TJWrapper = TJManager.GetComponent<TapjoyWrapper>();
		
		#endregion
	}
	
	public void ShowBuyPopupFromMain()
	{
		Show(true);
	}
	
	/// <summary>
	/// Initialise une pop up, et sa logique de fonctionnement !
	/// </summary>
	public void Show(bool show) 
	{
		m_Show = show;
		
		if(m_Show)
		{	
			m_IdProductChosen = -1;
			m_IsProductChosen = false;
			
			// Both the device and the game's own flag must report a connection before the store is
			// contacted.
			if( Application.internetReachability == NetworkReachability.NotReachable || !m_GlobalData.InternetReachability)
			{
				// Pas de réelle connexion, inutile de continuer --> Mode NO LINK NEEDED
				m_State = PURCHASE_STATE.CONNEXION_FAILED;
			}
			else
			{
				// Connexion possible, essaie de se connecter à In APPStore et calcul du prix des produits
				MonoSingleton<P31InAppPurchaseWrapper>.instance.InitWrapper(gameObject);								
				m_State = PURCHASE_STATE.CHECK_CONNEXION;
			}
		}
		else
		{
			// Hiding stops store callbacks, so no result arrives for a closed popup.
			MonoSingleton<P31InAppPurchaseWrapper>.instance.StopCallbacks();
		}
		
		
		
	}
	
	#region Affichage de la popup d'achats
	/// <summary>
	/// Gestion de l'affichage de la popup d'achats
	/// </summary>
	void OnGUI() 
	{
		
		// Profondeur max des GUI
		GUI.depth = 0;
		
		GUI.skin = m_GlobalData.SkinUI;
		
		// Dimmensionnement des boutons "navigation" (relatif à la largeur de l'écran)
		BackNextButtonSize = new Vector2(Screen.width*0.25f, Screen.height*0.25f);
		BackButtonPos = new Vector2(0,Screen.height - BackNextButtonSize.y);
		NextButtonPos = new Vector2(Screen.width-BackNextButtonSize.x,Screen.height - BackNextButtonSize.y);
		
		// Ajustement Taille du texte
		if (m_TextStyle == null)
		{
			m_TextStyle = new GUIStyle();
			m_TextStyle.alignment = TextAnchor.MiddleLeft;
			
			m_TitleStyle = new GUIStyle();
			m_TitleStyle.alignment = TextAnchor.MiddleCenter;
			
			m_WarningMessageStyle = new GUIStyle();
			m_WarningMessageStyle.alignment = TextAnchor.MiddleCenter;
			
			CharSelectionTextStyle2 = new GUIStyle();
			CharSelectionTextStyle2.alignment = TextAnchor.MiddleCenter;
			
			if (m_GlobalData != null)
			{
				m_TextStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleLeft,  32, Screen.width * 0.7f);
				m_TitleStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter,  20, Screen.width * 0.7f);
				m_WarningMessageStyle = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter,  10, Screen.width * 0.3f);
				CharSelectionTextStyle2 = m_GlobalText.GetStyleForSize(TextManager.FontType.Survivant,TextAnchor.MiddleCenter,  6, BackNextButtonSize.x*0.65f);
				
				
				
			}
		}
		
		if (m_Show)
		{
			// Buffer de couleurs de BackGround
			Color tempColor = GUI.color;
			
			// Blank TMote
			Color TmoteColor = tempColor;
			TmoteColor.a = 0.5f; // 50% Transparence
			
			#region TMote Blanc au Fond
			GUI.color = TmoteColor;
			// TMote White
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), m_TXFade);
			#endregion
			
			#region BackGround de la popup
			GUI.color = tempColor;
			// Affichage du backgound
			GUI.DrawTexture(new Rect(Screen.width*0.05f,Screen.height*0.05f, Screen.width*0.9f, Screen.height*0.9f), m_TXBackground);
			#endregion
			
			#region Display des Productions Disponibles, et bouton de sélection du produit
			for(int j = 0; j < m_Products.Count; j++)
			{
				// Bouton du contenu de la boutique
				if( m_State == PURCHASE_STATE.IDLE && GUI.Button(new Rect(Screen.width*0.07f,  Screen.height*0.14f + Screen.height*0.13f*j, Screen.width*0.85f, Screen.height*0.1f),string.Empty))
				{
					// Son de sélection du produit
					if(m_SelectSound)
						m_SelectSound.Play();
		
					
					#region Affichage de la sélection du produit
					m_IdProductChosen = j;
					m_IsProductChosen = true;
					#endregion
				}
				
				// Pièces "food Coin"
				if (j == 2 || j == 4)
				{
					// only on last fattest
					GUI.DrawTexture(new Rect(Screen.width*0.07f, Screen.height*0.15f + Screen.height*0.13f*j, Screen.height*0.1f, Screen.height*0.1f), m_TXPearl[j]);
				}
				else
				{
					// x4 for the smallest sacks
					GUI.DrawTexture(new Rect(Screen.width*0.09f, Screen.height*0.17f + Screen.height*0.13f*j, Screen.height*0.05f,Screen.height*0.05f), m_TXPearl[j]);
				}
				// valeur du pack
				TextShadow.DrawShadowLabel(new Rect(Screen.width*0.14f, Screen.height*0.115f + Screen.height*0.13f*j, Screen.width*0.4f, Screen.height*0.15f), m_Products[j].name, m_TextStyle);
				
				// m_TextStyle is shared with the name label, so right alignment must be restored
				// below before the next row draws.
				m_TextStyle.alignment = TextAnchor.MiddleRight;
				 TextShadow.DrawShadowLabel(new Rect(Screen.width*0.462f, Screen.height*0.14f + Screen.height*0.13f*j, Screen.width*0.2f, Screen.height*0.1f), FormatNumber(m_Products[j].nbPearls), m_TextStyle);
				 TextShadow.DrawShadowLabel(new Rect(Screen.width*0.55f, Screen.height*0.14f + Screen.height*0.13f*j, Screen.width*0.2f, Screen.height*0.1f), m_Products[j].price, m_TextStyle);
			
				m_TextStyle.alignment = TextAnchor.MiddleLeft;
								
				// Affichage des pièces GRATUITES +X IMAGE
				if(m_Products[j].freePearls > 0)
				{
					// The +15 below undoes this -15 rotation. Both must use the same pivot or
					// later GUI calls stay rotated.
					GUIUtility.RotateAroundPivot(-15,new Vector2(Screen.width*0.8f, Screen.height*0.18f + Screen.height*0.13f*j));
					TextShadow.DrawShadowLabelColored(new Rect(Screen.width*0.7f+1, Screen.height*0.14f + Screen.height*0.13f*j+1, Screen.width*0.25f, Screen.height*0.1f), FormatNumber(m_Products[j].freePearls) + " free !", m_TextStyle, Color.green);
					GUIUtility.RotateAroundPivot(15,new Vector2(Screen.width*0.8f, Screen.height*0.18f + Screen.height*0.13f*j));
				
					
				}
				
			}
			#endregion
			
			// Affichage des messages d'erreurs, et/ou d'attente...
			switch(m_State)
			{
				
				case PURCHASE_STATE.CONNEXION_FAILED:
						DrawMessage(m_GlobalText.GetLocText("BuyPopup_WebNeed"));
					
        			    // Bouton Next
						if(GUI.Button(new Rect(Screen.width*0.62f, Screen.height*0.58f, BackNextButtonSize.x, BackNextButtonSize.y), NextTexture)) 
						{
							// Son de validation
							if(m_ValidSound)
								m_ValidSound.Play();
				
							             // Ferme la popup au passage, pas de connexion
										Close();
						}
						
						TextShadow.DrawShadowLabel(new Rect(Screen.width*0.62f, Screen.height*0.58f, BackNextButtonSize.x, BackNextButtonSize.y), m_GlobalText.GetLocText("MainMenu_Ok"),CharSelectionTextStyle2);
				break;
				
				case PURCHASE_STATE.CHECK_CONNEXION:
						// Message d'attente toujours...
						DrawMessage(m_GlobalText.GetLocText("BuyPopup_WaitConnect"));
				break;
				
				case PURCHASE_STATE.IDLE:
						if (m_IsProductChosen)
						{ // Dessiner le "V" à droite du bouton

							GUI.DrawTexture(new Rect(Screen.width*0.85f, Screen.height*0.12f + Screen.height*0.13f*m_IdProductChosen, Screen.height*0.15f,Screen.height*0.1f), m_TXChoice);


							// Bouton Next "Acheter"
							if(GUI.Button(new Rect(NextButtonPos.x, NextButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), NextTexture)) 
							{
								// Son de validation
								if(m_ValidSound)
									m_ValidSound.Play();
								
								// On this device the pearls are awarded through Tapjoy before
								// buying, and removed again on failure or cancel.
								if (CkeckGalaxySVersion())
								{
									UpdatePearls(true);
									
								}
								
				
								// Quantity is 1. m_IdProductChosen must stay unchanged until the
								// result arrives, as PurchaseSucceeded indexes m_TabPearls with
								// it.
								MonoSingleton<P31InAppPurchaseWrapper>.instance.PurchaseProduct(m_IdProductChosen, 1);
								
								// Leaving IDLE hides the Back button and disables row selection
								// while the purchase runs.
								m_State = PURCHASE_STATE.PURCHASE;
							}
				
							TextShadow.DrawShadowLabel(new Rect(NextButtonPos.x, NextButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), m_GlobalText.GetLocText("MainMenu_Next"),CharSelectionTextStyle2);
						}
				break;
				
				case PURCHASE_STATE.PURCHASE:
						// Message d'attente pendant l'achat !
						DrawMessage(m_GlobalText.GetLocText("BuyPopup_EnCours"));
				break;
				
				case PURCHASE_STATE.PURCHASE_RESULT:

						DrawMessage(m_ResultText);

						// Bouton Next "Fermer"
						if(GUI.Button (new Rect(Screen.width*0.62f, Screen.height*0.58f, BackNextButtonSize.x, BackNextButtonSize.y), NextTexture)) 
						{
				
							if(m_BackSound)
								m_BackSound.Play();
				
							// Sélection du produit indépendante de la popup
							m_IdProductChosen = -1;
							m_IsProductChosen = false;
				
							// Reset du retour des achats
							m_ResultText = string.Empty;

							// Return to first state !
							m_State = PURCHASE_STATE.IDLE;
						}
						
						// Black copy offset by 1 px, drawn first so the white label sits on top as
						// a shadow.
						GUI.color = Color.black;
						GUI.Label(new Rect(Screen.width*0.62f+1, Screen.height*0.58f+1, BackNextButtonSize.x, BackNextButtonSize.y), m_GlobalText.GetLocText("MainMenu_Exit"),CharSelectionTextStyle2);
						GUI.color = Color.white;
						GUI.Label(new Rect(Screen.width*0.62f, Screen.height*0.58f, BackNextButtonSize.x, BackNextButtonSize.y), m_GlobalText.GetLocText("MainMenu_Exit"),CharSelectionTextStyle2);
						
				break;
			}
			
			// Affichage du bouton Retour (sauf en mode achat & connexion ! liens obligatoire)
			if(m_State == PURCHASE_STATE.IDLE || m_State == PURCHASE_STATE.CONNEXION_FAILED)
			{
				// Bouton Back
				if(GUI.Button(new Rect(BackButtonPos.x, BackButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), BackTexture) || Input.GetKeyDown (KeyCode.Escape))
				{
					// Son du bouton back
					if(m_BackSound)
						m_BackSound.Play();
					
					Close();
				}
				
				TextShadow.DrawShadowLabel(new Rect(BackButtonPos.x, BackButtonPos.y, BackNextButtonSize.x, BackNextButtonSize.y), m_GlobalText.GetLocText("MainMenu_Back"),CharSelectionTextStyle2);
			}
			
			#region Title Popup
			GUI.DrawTexture(new Rect(Screen.width*0.1f, 0, Screen.width*0.8f, Screen.height*0.15f), m_TXPlank);
			TextShadow.DrawShadowLabel(new Rect(Screen.width *0.1f, 0, Screen.width*0.8f, Screen.height*0.15f), m_GlobalText.GetLocText("BuyPopup_Title"), m_TitleStyle);
			#endregion
		}
	}
	#endregion
	
	#region Perle pour galaxy S
	
		private bool CkeckGalaxySVersion()
		{
			// Matches only that model string on Android with OS 2.3.6.
			return (Application.platform == RuntimePlatform.Android &&
					SystemInfo.deviceModel.Contains("samsung GT-I9000") && 
					SystemInfo.operatingSystem.Contains("2.3.6"));
		}
		
		private void UpdatePearls(bool addPearl)
		{
				if(addPearl)
				{
					TJWrapper.AwardTapPoints(m_TabPearls[m_IdProductChosen]);
				}
				else
				{
					TJWrapper.SpendTapPoint(m_TabPearls[m_IdProductChosen]);
				}
		}
	
	#endregion
	

	
	#region Fonction de gestion de la popup (close, etc).
	
	/// <summary>
	/// Event de sortie de la popup d'achats
	/// </summary>
	void Close()
	{
		// Callbacks are stopped first. SendMessage then expects a ClosePearlBuy receiver on this
		// same object.
		Show (false);
				
		// Ferme les popup, se déssabonne des notifications d'achats (inutile de continué à les traiter, on quitte la Popup
		gameObject.SendMessage("ClosePearlBuy");
		TJWrapper.CurrencyEarned(string.Empty);

	}
	
	/// <summary>
	/// Dessine d'un message d'attente sur la popup
	/// </summary>
	void DrawMessage(string message)
	{
		GUI.DrawTexture(new Rect(Screen.width*0.15f,Screen.height*0.15f, Screen.width*0.7f, Screen.height*0.7f), m_TXBackground);
		TextShadow.DrawShadowLabel(new Rect(Screen.width * 0.2f, Screen.height*0.3f, Screen.width*0.6f, Screen.height*0.3f), message, m_WarningMessageStyle);
	}

	#region Call back result d'In App
	
	/// <summary>
	/// Recupération des procduits et des messages d'erreurs au callback
	/// </summary>
	void PriceReceived(string[] prices)
	{
		// An empty price list counts as a failed connection.
		if (prices.Length == 0)
		{
			m_State = PURCHASE_STATE.CONNEXION_FAILED;		
		}
		else
		{
			// Prices map to products by index.
			for (int i = 0; i < prices.Length; i++)
			{
				Product tempProduct = m_Products[i];
				tempProduct.price = prices[i];
				// Product is a struct, so the modified copy must be written back or the list keeps
				// the old price.
				m_Products[i]  = tempProduct;
			}
			m_State = PURCHASE_STATE.IDLE;
		}
	}

	/// <summary>
	/// Récupération information erreur des prix
	/// </summary>
	void PriceRequestFailed()
	{
		print("[In App Purchase] Price Request Failed");
		m_State = PURCHASE_STATE.CONNEXION_FAILED;
	}
	


	/// <summary>
	/// Background popup message error during purchases
	/// </summary>
	void PurchaseFailed(string error) 
	{
		m_ResultText = m_GlobalText.GetLocText("BuyPopup_Fail");
		m_State = PURCHASE_STATE.PURCHASE_RESULT;
		
		if (CkeckGalaxySVersion())
		{
			// No point bought finally
			UpdatePearls(false);
			
		}
	}

	/// <summary>
	/// Called when the purchase is cancelled by the user
	/// </summary>
	void PurchaseCancelled() 
	{
		m_ResultText = m_GlobalText.GetLocText("BuyPopup_Cancel");
		m_State = PURCHASE_STATE.PURCHASE_RESULT;
		
		if (CkeckGalaxySVersion())
		{
			UpdatePearls(false);
			
		}
	}
	
	/// <summary>
	/// appelé lorsque tout se passe bien ! : purchase of pack succeed
	/// </summary>
	void PurchaseSucceeded() 
	{
		// This device was credited before buying, so success only records the ad removal.
		if (CkeckGalaxySVersion())
		{
			m_ResultText = m_GlobalText.GetLocText("BuyPopup_Finish");
			m_State = PURCHASE_STATE.PURCHASE_RESULT;
			
			m_GlobalData.NoPubNeeded();
		}
		else
		{
			// Update local saving for diamonds with number of pearls (cause 1 pearl = 1 diamond)
			m_GlobalData.AddDiamond((uint)m_TabPearls[m_IdProductChosen]);
			m_GlobalData.AddTJPerle((uint)m_TabPearls[m_IdProductChosen]);
			
			TJWrapper.TryAddTapPoints(m_TabPearls[m_IdProductChosen]);
			
			m_ResultText = m_GlobalText.GetLocText("BuyPopup_Finish");
			m_State = PURCHASE_STATE.PURCHASE_RESULT;
			m_GlobalData.NoPubNeeded();
		}
	}

	/// <summary>
	/// Has the billing service been started?
	/// </summary>
	void BillingSupported(bool supported)
	{
		// This or PriceReceived can reach IDLE. If this comes first, prices stay blank.
		if (supported)
		{
			m_State = PURCHASE_STATE.IDLE;
		}
		else
		{
			m_State = PURCHASE_STATE.CONNEXION_FAILED;
		}
	}
	#endregion
	
	#region Mise en forme l'affichage du Chiffre en 7 caractères '0'
	
		/// <summary>
		/// Choice of how must be display the amount number
		/// </summary>
		public string ChooseFormat(int number)
		{
			// Below 1000 the number is zero-padded to three digits: 7 gives "007".
			string returnValue = "{0:000}";
	
			if (number >= 100000)
				return m_StringFormatHundredThousand;
			else if (number >= 10000)
				return m_StringFormatTenThousand;
			else if (number >= 1000)
				return m_StringFormatThousand;
				
			return returnValue;
		}
		
		/// <summary>
		/// Customize the number to display with fit 7 chars and lang separator
		/// </summary>
		public string FormatNumber(int number)
		{
			string _StringFormat = ChooseFormat(number);
			return string.Format(_StringFormat, number).Replace(",", m_SeparatorString);
		}
	#endregion
	
	#endregion
	
	#region Enuméré statiques des états
	/// <summary>
	/// CHECK_CONNEXION is first, so it is the default value.
	/// </summary>
	private enum PURCHASE_STATE // internet de connexion, achats un peu long je me disais qu'il fallait bien montré que ça bossé !
	{
		CHECK_CONNEXION,
		CONNEXION_FAILED,
		IDLE,
		PURCHASE,
		PURCHASE_RESULT
	}
	#endregion
	
	#region Structure : Produit
	/// <summary>
	/// Informations d'un produit proposé à l'achat
	/// </summary>
	private struct Product
	{
			public string name;
			public int nbPearls;
			public string price;
			public int freePearls;
	}
	#endregion
}
