// Part of the plain Unity stand-in: Unity's services (Unity Ads, Unity IAP, Unity Analytics, Social), Android Java calls and the Standard Assets image effects. Nothing leaves the machine; calls are recorded for tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	// An ad is always ready and is watched to the end at once.
	public static class Advertisement
	{
		// Not Unity API, for tests: how many ads were shown.
		public static int TimesShown;

		public static bool IsReady() => true;
		public static bool IsReady(string placementId) => true;
		public static void Show(string placementId, ShowOptions showOptions)
		{
			TimesShown++;
			showOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}

		internal static void Reset() => TimesShown = 0;
	}
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public interface IPurchasingModule { }
	public interface IStoreExtension { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() => instance;
	}

	// A product's ids per store: new IDs { { "id.apple", AppleAppStore.Name }, ... }
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
		internal string For(string store) => byStore.TryGetValue(store, out string id) ? id : null;
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		public ProductDefinition(string id, string storeSpecificId) { this.id = id; this.storeSpecificId = storeSpecificId; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; }
		public ProductMetadata(string priceString) { localizedPriceString = priceString; }
	}

	public class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		public bool availableToPurchase => true;
		internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
	}

	public class ProductCollection
	{
		readonly List<Product> products;
		internal ProductCollection(List<Product> products) { this.products = products; }
		public Product WithID(string id) => products.FirstOrDefault(p => p.definition.id == id);
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

		// The store in use follows Application.platform: the App Store on Apple devices, else Google Play.
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			bool apple = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer;
			products.Add(new ProductDefinition(id, storeIDs.For(apple ? AppleAppStore.Name : GooglePlay.Name) ?? id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var controller = new StoreController(listener, builder.products.Select(d => new Product(d, new ProductMetadata("0.99 €"))).ToList());
			listener.OnInitialized(controller, controller);
		}
	}

	// The stand-in store: no payment is ever made, so every purchase is declined and a restore restores nothing.
	public sealed class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
	{
		// Not Unity API: only a test may set this, to have purchases approved. Engine.Reset clears it.
		public static bool ApprovePurchases;
		readonly IStoreListener listener;

		internal StoreController(IStoreListener listener, List<Product> products) { this.listener = listener; this.products = new ProductCollection(products); }

		public ProductCollection products { get; }
		public void InitiatePurchase(Product product)
		{
			if (ApprovePurchases) listener.ProcessPurchase(new PurchaseEventArgs(product));
			else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}

		public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
		public void RestoreTransactions(Action<bool> callback) => callback(true);
		public void RegisterPurchaseDeferredListener(Action<Product> callback) { }

		internal static void Reset() => ApprovePurchases = false;
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		// Nothing is sent from here.
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) => AnalyticsResult.Ok;
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	// The stand-in's social platform: the user signs in at once; reports and UI requests are recorded.
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { Record("Authenticate"); callback(true); }
		}

		static readonly LocalUser user = new LocalUser();
		// Not Unity API: e.g. "ReportProgress ID 40", "ReportScore ID 120", "ShowAchievementsUI", for tests.
		public static readonly List<string> Recorded = new List<string>();

		public static ILocalUser localUser => user;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Record("ReportProgress " + achievementID + " " + progress); callback(true); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Record("ReportScore " + board + " " + score); callback(true); }
		public static void ShowAchievementsUI() => Record("ShowAchievementsUI");
		public static void ShowLeaderboardUI() => Record("ShowLeaderboardUI");

		// Each call is kept and written to the log as it happens.
		static void Record(string call) { Recorded.Add(call); Debug.Log("Social: " + call); }

		internal static void Reset() => Recorded.Clear();
	}

	// Java calls are recorded, as "new android.content.Intent()" or "android.content.Intent.setType(image/*)"; nothing runs.
	public class AndroidJavaObject
	{
		// Not Unity API: the calls made, for tests.
		public static readonly List<string> Recorded = new List<string>();
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) : this(className) => Log("new " + className + "(" + string.Join(", ", args) + ")");
		protected AndroidJavaObject(string className, bool isClass) : this(className) { }
		AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args) => Record(methodName, args);
		public T Call<T>(string methodName, params object[] args) => Result<T>(Record(methodName, args));
		public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Record(methodName, args));
		public T GetStatic<T>(string fieldName) => Result<T>(Record(fieldName, null));

		string Record(string member, object[] args)
		{
			string call = className + "." + member + (args == null ? "" : "(" + string.Join(", ", args) + ")");
			Log(call);
			return call;
		}

		// Each call is kept and written to the log as it happens.
		static void Log(string call) { Recorded.Add(call); Debug.Log("Android: " + call); }
		static T Result<T>(string call) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(call) : default;
		public override string ToString() => className;

		internal static void Reset() => Recorded.Clear();
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}

namespace UnityStandardAssets.ImageEffects
{
	using UnityEngine;

	public class ColorCorrectionCurves : MonoBehaviour
	{
		public AnimationCurve redChannel = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		public AnimationCurve greenChannel = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		public AnimationCurve blueChannel = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		public float saturation = 1;
	}
}
