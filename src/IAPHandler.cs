/*
 * Keeps the play-point state and the single non-consumable unlimited-play purchase, both stored in
 * PlayerPrefs. The state is one tick count since a fixed UTC epoch, marking the moment points are
 * full again. It is saved as three ratio/quotient/remainder triples whose first two must rebuild
 * to equal values. check_AP counts points from how far that moment lies ahead of now, use_AP
 * pushes it 10 minutes later, and recover_AP resets it to now. The third triple rebuilds to the
 * stored time after recover_AP(true), which marks unlimited play, and the Unity IAP callbacks call
 * that when a receipt exists or a purchase completes.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPHandler : MonoBehaviour, IStoreListener
{
  /// <summary>
  /// These are ticks of 100 ns, so 6,000,000,000 ticks is 600 seconds. That is the time one point
  /// takes to come back and the amount use_AP adds per play.
  /// </summary>
  public static long AP_recover_time = 6000000000L; // 패스2 : 10m

  /// <summary>
  /// Each ratio is drawn from 1..99, and the two parts are the quotient and remainder of the stored
  /// time, so ratio*partA + partB rebuilds it. For example, time 1000 with ratio 7 saves 142 and 6.
  /// Triples 1 and 2 must rebuild to the same value, otherwise check_AP, use_AP and recover_AP
  /// reject the state.
  /// </summary>
  public static int AP_check_ratio1;
  public static long AP_check_part1a;
  public static long AP_check_part1b;
  public static int AP_check_ratio2;
  public static long AP_check_part2a;
  public static long AP_check_part2b;
  /// <summary>
  /// The third triple normally uses ratio-1 when computing its remainder, so it rebuilds to time +
  /// partA. For example, 1000 with ratio 7 saves 142 and 148, which rebuilds to 1142. Only
  /// recover_AP(true) writes it with the full ratio so that it rebuilds exactly, which check_AP
  /// reads as unlimited play.
  /// </summary>
  public static int AP_check_ratio3;
  public static long AP_check_part3a;
  public static long AP_check_part3b;

  // improvisation
  public static int highscore;
  public static float volume_Music;
  public static float volume_Sound;

  public static int review;

  /// <summary>
  /// i, time1..time3, times, AP_min and AP_sec are shared scratch state overwritten by check_AP,
  /// use_AP and recover_AP. AP_min and AP_sec hold the countdown to the next point and are
  /// refreshed only when check_AP ends with i at 0.
  /// </summary>
  public static int i;
  public static int j;
  public static int k;
  public static long time1, time2, time3;
  public static System.TimeSpan times;
  public static int AP_min, AP_sec;
  /// <summary>
  /// RestorePurchase sets this on Apple platforms and Purchase clears it, so ProcessPurchase can
  /// tell a restored delivery from a new purchase.
  /// </summary>
  public static bool isRestore = false;




public static string kProductIDNonConsumable = "com.prisanex.toiletrush.unlimited_play";

void Start() {
  LoadData();
  InitializePurchasing();
}

/// <summary>
/// The key A257 serves as the marker that saved state exists. The other keys are then parsed with
/// long.Parse and must hold numeric text, as SaveData writes them all together.
/// </summary>
void LoadData () {
  if (PlayerPrefs.HasKey("A257")) {
    AP_check_ratio1 = PlayerPrefs.GetInt("A257");
    AP_check_part1a = long.Parse(PlayerPrefs.GetString("A224"));
    AP_check_part1b = long.Parse(PlayerPrefs.GetString("A003"));
    AP_check_ratio2 = PlayerPrefs.GetInt("A004");
    AP_check_part2a = long.Parse(PlayerPrefs.GetString("A005"));
    AP_check_part2b = long.Parse(PlayerPrefs.GetString("A006"));
    AP_check_ratio3 = PlayerPrefs.GetInt("A816");
    AP_check_part3a = long.Parse(PlayerPrefs.GetString("A522"));
    AP_check_part3b = long.Parse(PlayerPrefs.GetString("A930"));
    highscore = PlayerPrefs.GetInt("A923");
    // improvisation
    if (PlayerPrefs.HasKey("volume_Music")) {
      volume_Music = PlayerPrefs.GetFloat("volume_Music");
    }else {
      volume_Music = 1;
    }
    if (PlayerPrefs.HasKey("volume_Sound")) {
      volume_Sound = PlayerPrefs.GetFloat("volume_Sound");
    }else {
      volume_Sound = 1;
    }
    if (PlayerPrefs.HasKey("review")) {
      review = PlayerPrefs.GetInt("review");
    }else {
      review = 0;
    }
  }else {
    // On first run the stored time is set to now, so check_AP finds it not ahead and reports full
    // points (3). Subtracting the two UTC ToBinary values gives the tick count since the epoch.
    time1 = System.DateTime.UtcNow.ToBinary() - new System.DateTime(2017, 9, 1, 0, 0, 0, System.DateTimeKind.Utc).ToBinary();
    AP_check_ratio1 = Random.Range(1, 100);
    AP_check_part1a = time1/AP_check_ratio1;
    AP_check_part1b = time1 - AP_check_part1a*AP_check_ratio1;

    AP_check_ratio2 = Random.Range(1, 100);
    AP_check_part2a = time1/AP_check_ratio2;
    AP_check_part2b = time1 - AP_check_part2a*AP_check_ratio2;

    AP_check_ratio3 = Random.Range(1, 100);
    AP_check_part3a = time1/AP_check_ratio3;
    AP_check_part3b = time1 - AP_check_part3a*(AP_check_ratio3-1);

    // improvisation
    volume_Music = 1;
    volume_Sound = 1;
    review = 0;

    // Persists the new state at once, so the next launch takes the load branch.
    SaveData();
  }
}

public static void SaveData () {
  PlayerPrefs.SetInt("A257", AP_check_ratio1);
  PlayerPrefs.SetString("A224", AP_check_part1a.ToString());
  PlayerPrefs.SetString("A003", AP_check_part1b.ToString());
  PlayerPrefs.SetInt("A004", AP_check_ratio2);
  PlayerPrefs.SetString("A005", AP_check_part2a.ToString());
  PlayerPrefs.SetString("A006", AP_check_part2b.ToString());
  PlayerPrefs.SetInt("A816", AP_check_ratio3);
  PlayerPrefs.SetString("A522", AP_check_part3a.ToString());
  PlayerPrefs.SetString("A930", AP_check_part3b.ToString());
  // improvisation
  PlayerPrefs.SetInt("A923", highscore);
  PlayerPrefs.SetFloat("volume_Music", volume_Music);
  PlayerPrefs.SetFloat("volume_Sound", volume_Sound);
  PlayerPrefs.SetInt("review", review);
}

/// <summary>
/// Returns -1 when triples 1 and 2 disagree, 100 for unlimited play, and otherwise the points left
/// from the countdown loop below.
/// </summary>
public static int check_AP(){
  i = 3;
  time1 = AP_check_ratio1*AP_check_part1a + AP_check_part1b;
  time2 = AP_check_ratio2*AP_check_part2a + AP_check_part2b;
  time3 = AP_check_ratio3*AP_check_part3a + AP_check_part3b;

  if (time1 != time2) { return -1; } // first if(IAP)
  if (time1 == time3) { return 100; } // second if(IAP)

  // time2 is reused here as the current tick count.
  time2 = System.DateTime.UtcNow.ToBinary() - new System.DateTime(2017, 9, 1, 0, 0, 0, System.DateTimeKind.Utc).ToBinary();

// Each 10-minute step the stored time still lies ahead of now costs one point. For example, with
// the stored time 25 minutes ahead: 25>0 gives 2, 25>10 gives 1, 25>20 gives 0, and 25>30 stops
// the loop, leaving i at 0. A stored time at or before now leaves 3.
while (true) {
  if (time1 > time2) { i--; time2 += AP_recover_time; }else { break; }
}

  if (i == 0) {
    // Two steps back from the stored time is when the first point returns. In the example above
    // that is 5 minutes from now, giving AP_min 5 and AP_sec 0.
    time1 = AP_check_ratio1*AP_check_part1a + AP_check_part1b - AP_recover_time*2;
    times = System.DateTime.FromBinary(time1) - System.DateTime.FromBinary(System.DateTime.UtcNow.ToBinary() - new System.DateTime(2017, 9, 1, 0, 0, 0, System.DateTimeKind.Utc).ToBinary());
    AP_min = Mathf.FloorToInt((float) times.TotalMinutes); // Mathf.FloorToInt 깍아내림( 10.66 => 10)
    AP_sec = Mathf.FloorToInt((float) times.TotalSeconds) - AP_min * 60;
  }

  return i;
}

public static bool use_AP () { // even if AP is 0, use this function
  // check_AP overwrites time1 and time2, so they are rebuilt below before use. Unlimited players
  // spend nothing.
  if (check_AP() == 100) { return true; } // for privileged user

  time1 = AP_check_ratio1*AP_check_part1a + AP_check_part1b;
  time2 = AP_check_ratio2*AP_check_part2a + AP_check_part2b;

  if (time1 != time2) { return false; }

  // A stored time already in the past is clamped to now, so idle time beyond full recovery is not
  // banked. One step is then added; from full points, for example, the stored time becomes now +
  // 10 minutes and check_AP reports 2.
  if (time1 < System.DateTime.UtcNow.ToBinary() - new System.DateTime(2017, 9, 1, 0, 0, 0, System.DateTimeKind.Utc).ToBinary()) {
    time1 = System.DateTime.UtcNow.ToBinary() - new System.DateTime(2017, 9, 1, 0, 0, 0, System.DateTimeKind.Utc).ToBinary();
  }
  time1 += AP_recover_time;

  // Fresh random ratios are drawn on every save, and the third triple is written in its ratio-1
  // form.
  AP_check_ratio1 = Random.Range(1, 100);
  AP_check_part1a = time1/AP_check_ratio1;
  AP_check_part1b = time1 - AP_check_part1a*AP_check_ratio1;


  AP_check_ratio2 = Random.Range(1, 100);
  AP_check_part2a = time1/AP_check_ratio2;
  AP_check_part2b = time1 - AP_check_part2a*AP_check_ratio2;

  AP_check_ratio3 = Random.Range(1, 100);
  AP_check_part3a = time1/AP_check_ratio3;
  AP_check_part3b = time1 - AP_check_part3a*(AP_check_ratio3-1);

  SaveData();
  return true;
}

/// <summary>
/// Sets the stored time to now, which check_AP reads as full points. iap true also writes the third
/// triple so that it rebuilds exactly and marks unlimited play, while false keeps the normal form.
/// Returns false without saving when triples 1 and 2 disagree.
/// </summary>
public static bool recover_AP (bool iap) { // even if AP is 0, use this function
  time1 = AP_check_ratio1*AP_check_part1a + AP_check_part1b;
  time2 = AP_check_ratio2*AP_check_part2a + AP_check_part2b;
  if (time1 != time2) { return false; }

  time1 = System.DateTime.UtcNow.ToBinary() - new System.DateTime(2017, 9, 1, 0, 0, 0, System.DateTimeKind.Utc).ToBinary();

  AP_check_ratio1 = Random.Range(1, 100);
  AP_check_part1a = time1/AP_check_ratio1;
  AP_check_part1b = time1 - AP_check_part1a*AP_check_ratio1;

  AP_check_ratio2 = Random.Range(1, 100);
  AP_check_part2a = time1/AP_check_ratio2;
  AP_check_part2b = time1 - AP_check_part2a*AP_check_ratio2;

  AP_check_ratio3 = Random.Range(1, 100);
  AP_check_part3a = time1/AP_check_ratio3;
  if (iap) {
    AP_check_part3b = time1 - AP_check_part3a*AP_check_ratio3;
  }else {
    AP_check_part3b = time1 - AP_check_part3a*(AP_check_ratio3-1);
  }

  SaveData();
  return true;
}



// IAP functions
public static void Purchase() {
  // Clears the restore flag so ProcessPurchase shows the purchase message. Nothing happens when
  // the store is not yet initialized.
  isRestore = false;
  if (isInitialized()) {
    BuyProductID(kProductIDNonConsumable);
  }
}

public void InitializePurchasing() {
    var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
    builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
    // Initialization is asynchronous; its result arrives in OnInitialized or OnInitializeFailed,
    // and isInitialized stays false until then.
    UnityPurchasing.Initialize(this, builder);
}

private static IStoreController m_StoreController;
private static IExtensionProvider m_StoreExtensionProvider;

/// <summary>
/// Both references are set only in OnInitialized.
/// </summary>
public static bool isInitialized() {
  return (m_StoreController != null && m_StoreExtensionProvider != null);
}

public static void BuyProductID(string productId) {
  if (isInitialized()) {
    Product product = m_StoreController.products.WithID(productId);
    // A missing product, or one the store marks unavailable, ends with the failure message instead
    // of a purchase.
    if (product != null && product.availableToPurchase) {
      m_StoreController.InitiatePurchase(product);
    } else {
      Main.trigger1 = true;
      if (Application.systemLanguage == SystemLanguage.Korean) {
        Main.message = "구매에 실패하였습니다.";
      }else {
        Main.message = "Purchase Failed.";
      }
    }
  } else { // try later
    Main.trigger1 = true;
    if (Application.systemLanguage == SystemLanguage.Korean) {
      Main.message = "잠시 후 다시 시도해 주세요.";
    }else {
      Main.message = "Sorry, please try again later.";
    }
  }
}

public static void RestorePurchase() { // restore
  if (!isInitialized()) {
    Main.trigger1 = true;
    if (Application.systemLanguage == SystemLanguage.Korean) {
      Main.message = "복원에 실패하였습니다.";
    }else {
      Main.message = "Restore Failed.";
    }
    return;
  }

  // purchase should be called again, for only iOS
  if (Application.platform == RuntimePlatform.IPhonePlayer ||
    Application.platform == RuntimePlatform.OSXPlayer) {
    // Restored transactions arrive again through ProcessPurchase, where this flag switches the
    // message to the restore text. The message below is shown at once, without waiting for the
    // empty RestoreTransactions callback.
    isRestore = true;
    var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
    apple.RestoreTransactions((result) => { });

    Main.trigger1 = true;
    if (Application.systemLanguage == SystemLanguage.Korean) {
      Main.message = "구매내역을 점검했습니다.";
    }else {
      Main.message = "Checked purchases.";
    }
  }else {
    // for android
    Main.trigger1 = true;
  }
}

public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
  m_StoreController = controller;
  m_StoreExtensionProvider = extensions;

  Product product = m_StoreController.products.WithID(kProductIDNonConsumable);
  // An existing receipt for the non-consumable re-grants unlimited play each time the store
  // initializes.
  if (product != null && product.hasReceipt) {
    recover_AP(true);
  }
}

public void OnInitializeFailed(InitializationFailureReason error) { }


public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
  // The ID is compared ordinally against the one product ID. A purchase with any other ID grants
  // nothing, but is still marked Complete below.
  if (string.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, System.StringComparison.Ordinal)) {
    recover_AP(true);
    Main.trigger1 = true;
    if (Application.systemLanguage == SystemLanguage.Korean) {
      if (isRestore) {
        Main.message = "복원에 성공하였습니다.\n감사합니다!";
      }else {
        Main.message = "구매에 성공하였습니다.\n감사합니다!";
      }
    }else {
      if (isRestore) {
        Main.message = "Restore succeeded.\nThank you!";
      }else {
        Main.message = "Purchase succeeded.\nThank you!";
      }
    }
  }

  // Return a flag indicating whether this product has completely been received, or if the application needs
  // to be reminded of this purchase at next app launch.
  return PurchaseProcessingResult.Complete;
}


public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
  // A product purchase attempt did not succeed.
  Main.trigger1 = true;
  if (Application.systemLanguage == SystemLanguage.Korean) {
    Main.message = "구매에 실패하였습니다.";
  }else {
    Main.message = "Purchase Failed.";
  }
}
}
