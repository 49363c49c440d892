using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Net;
using System.Text;

/// <summary>
/// Global function.全局工具
/// </summary>
public static class GlobalFunction 
{
	/// <summary>
	/// Gets the resource path.获得本地资源目录
	/// </summary>
	/// <returns>The resource path.</returns>
	/// <param name="eType">E type.资源类型</param>
	public static string GetResourcePath(EAssetType eType)
	{
		switch(eType)
		{
		case EAssetType.Txt:
			return "ResTxt";
		case EAssetType.Version:
			return "Version";
		case EAssetType.UI:
			return "ResUI/UIPKG";
		case EAssetType.Music:
			return "ResMusic";
		case EAssetType.Effect:
			return "ResEffect/EffectPKG";
		case EAssetType.Model:
			return "ResModel/ModelPKG";
		case EAssetType.Animation:
			return "ResAni";
		case EAssetType.Scene:
			return "ResMap/MapPKG";
		case EAssetType.Sound:
			return "ResSound";
		case EAssetType.Icon:
			return "ResIcon";
		case EAssetType.Movie:
			return "ResMovie";
		case EAssetType.Texture:
			return "ResUI/Texture";
		case EAssetType.Font:
			return "Resfont";
		case EAssetType.Atlas:
			return "ResUI/Atlas";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Gets the asset document path.获得服务器资源目录
	/// </summary>
	/// <returns>The asset document path.</returns>
	/// <param name="eType">E type.资源类型</param>
	public static string GetAssetDocumentPath(EAssetType eType)
	{
		switch(eType)
		{
		case EAssetType.UI:
		case EAssetType.Sound:
		case EAssetType.Effect:
		case EAssetType.Model:
		case EAssetType.Animation:
		case EAssetType.Scene:
		case EAssetType.Icon:
		case EAssetType.Texture:
		case EAssetType.Font:
		case EAssetType.Atlas:
			return "ResBundle/";
		case EAssetType.Lua:
			return "ResLua/";
		case EAssetType.Txt:
			return "ResTxt/";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Gets the resource suffix.获得资源名后缀
	/// </summary>
	/// <returns>The resource suffix.</returns>
	/// <param name="eType">E type.资源类型</param>
	public static string GetResourceSuffix (EAssetType eType)
	{
		// Lua and Other share the bundle suffix. Music, Version, Movie and Max give empty.
		switch (eType) 
		{
		case EAssetType.Lua:
		case EAssetType.UI:
		case EAssetType.Sound:
		case EAssetType.Effect:
		case EAssetType.Model:
		case EAssetType.Animation:
		case EAssetType.Icon:
		case EAssetType.Texture:
		case EAssetType.Font:
		case EAssetType.Atlas:
			return ".assetBundle";
		case EAssetType.Scene:
			return ".unity3d";
		case EAssetType.Txt:
			return ".bytes";
		case EAssetType.Other:
			return ".assetBundle";
		default:
			return string.Empty;			
		}
	}

	/// <summary>
	/// Sets the layer recurrence.根据父节点设置子节点层级(GameObject版本)
	/// </summary>
	/// <param name="Obj">Object.父节点</param>
	/// <param name="layer">Layer.层级</param>
	//设置所以孩子节点层次
	public static void SetLayerRecurrence(GameObject Obj, int layer)
	{
		if(null == Obj)
		{
			return;
		}
		
		Obj.layer = layer;
		
		foreach (Transform trans in Obj.transform)
		{
			trans.gameObject.layer = layer;
			SetLayerRecurrence(trans.gameObject, layer);
		}
	}

	/// <summary>
	/// Sets the layer recurrence.根据父节点设置子节点层级(Transform版本)
	/// </summary>
	/// <param name="Obj">Object.子节点</param>
	/// <param name="ParentTrans">Parent trans.父节点</param>
	//设置所以孩子节点层次
	public static void SetLayerRecurrence(GameObject Obj, Transform ParentTrans)
	{
		if(null == Obj || null == ParentTrans)
		{
			return;
		}
		
		// Every node in the subtree takes ParentTrans's layer. ParentTrans itself is not changed.
		Obj.layer = ParentTrans.gameObject.layer;
		
		foreach (Transform trans in Obj.transform)
		{
			trans.gameObject.layer = ParentTrans.gameObject.layer;
			SetLayerRecurrence(trans.gameObject, ParentTrans);
		}
	}

	/// <summary>
	/// Fixups the editor materials.修正编辑器Material 
	/// </summary>
	//修正编辑器Material 
	public static void FixupEditorMaterials()
	{
	}

	/// <summary>
	/// Fixups the editor materials.修正编辑器Material 
	/// </summary>
	/// <param name="gameobject">Gameobject.游戏物体</param>
	//修正编辑器Material 
	public static void FixupEditorMaterials(GameObject gameobject)
	{

	}

	/// <summary>
	/// Gathers the materials.收集所有Material
	/// </summary>
	/// <returns>The materials.</returns>
	/// <param name="obj">Object.游戏物体</param>
	/// <param name="name">Name.筛选材质名字</param>
	//收集所有Material
	public static Material[] GatherMaterials(GameObject obj, string name)
	{
		List<Material> materials = new List<Material>();
		if(obj != null)
		{
			if(obj.GetComponent<Renderer>() != null)
			{
				if(string.IsNullOrEmpty(name))
				{
					// Visits this renderer's materials first, then child subtrees depth-first.
					// Duplicates are kept.
					foreach(Material m in obj.GetComponent<Renderer>().sharedMaterials)
					{
						materials.Add(m);
					}
				}
				else
				{  
					foreach(Material m in obj.GetComponent<Renderer>().sharedMaterials)
					{
						if(m.name.Contains(name))
						{
							materials.Add(m);
						}
					}
				}
			}
			// 暂时支持选择 轨迹 的shader
			
			TrailRenderer tr = obj.GetComponent<TrailRenderer>();
			if( tr != null )
			{
				// Trail materials are added without the name filter.
				foreach(Material e in tr.sharedMaterials)
				{
					materials.Add(e);
				}
			}
			
			foreach(Transform t in obj.transform)
			{
				Material[] ms = GatherMaterials(t.gameObject, name);
				foreach(Material m in ms)
				{
					materials.Add(m);
				}
			}
		}
		return materials.ToArray();
	}

	/// <summary>
	/// Finds the child.在节点下根据名字获得某个子节点
	/// </summary>
	/// <returns>The child.</returns>
	/// <param name="trans">Trans.父节点</param>
	/// <param name="name">Name.子节点名</param>
	public static Transform FindChild(Transform trans, string name)
	{
		if(trans == null)
		{
			return null;
		}
		
		// Checks the node itself first, then children in order, depth-first. The first match wins.
		if(trans.name.Equals(name))
		{
			return trans;
		}

		for(int i = 0; i< trans.childCount; ++i)
		{
			Transform childTrans = trans.GetChild(i);
			
			if(childTrans.name.Equals(name)) 
			{
				return childTrans;
			}

			if(childTrans.childCount > 0)
			{
				childTrans = FindChild(childTrans, name);
				
				if(null != childTrans)
				{
					return childTrans;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// XZ distance.在平面坐标上计算两点的距离，忽略y
	/// </summary>
	/// <returns>距离</returns>
	/// <param name="a">向量a</param>
	/// <param name="b">向量b</param>
	public static float XZDistance(Vector3 a, Vector3 b)
	{
		// Returns the unsquared distance on the XZ plane. For example, (0,5,0) and (3,9,4) give 5.
		Vector2 A = new Vector2(a.x, a.z);
		Vector2 B = new Vector2(b.x, b.z);
		return Vector2.Distance(A, B);
	}
	
	/// <summary>
	/// Https the request.http请求
	/// </summary>
	/// <returns></returns>
	/// <param name="path">需要请求的路径</param>
	/// <param name="timeOut">Time out.</param>
	public static string httpRequest(string path, int timeOut = 20000) {
		try
		{
			// timeOut is in milliseconds and applies to both connecting and reading, so the
			// default is 20 seconds. The call blocks the caller.
			HttpWebRequest httpWebRequest = WebRequest.Create(path) as HttpWebRequest;
			httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
			// set time out
			httpWebRequest.Timeout = timeOut;
			httpWebRequest.ReadWriteTimeout = timeOut;
			
			using (WebResponse myWebResponse = httpWebRequest.GetResponse ())
			{
				// The response body is read as UTF-8. Closing the response closes its stream.
				return new StreamReader(myWebResponse.GetResponseStream(),Encoding.UTF8).ReadToEnd();
			}
		}catch (Exception ex){
			// Any failure is logged and returns empty, which cannot be told apart from an empty
			// body.
			Debug.LogError(ex);
		}
		return string.Empty;
	}

	/// <summary>
	/// Clears the child.删除所有子节点（是否立即删除存疑）
	/// </summary>
	/// <param name="parent">Parent.父节点</param>
	public static void ClearChild(Transform parent)
	{
		if (parent == null)
		{
			return;
		}
		
		// Object.Destroy is deferred to the end of the frame, so the children still exist after
		// this returns. Going backwards keeps indices valid.
		for (int i = parent.childCount - 1; i >= 0; i--)
		{
			UnityEngine.Object.Destroy(parent.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Gets the widget info.根据NGUI的Widget或Panel或GameObject获得位置
	/// </summary>
	/// <param name="gameObject">Game object.游戏物体</param>
	/// <param name="mRect">M rect.Rect位置</param>
	/// <param name="noUsePanel">If set to <c>true</c> no use panel.是否不用UIPanel获得位置信息</param>
	public static void GetWidgetInfo(GameObject gameObject, ref Rect mRect, bool noUsePanel = false)
	{
		// A widget takes precedence. The panel is only looked up when there is no widget.
		UIWidget widget = gameObject != null ? gameObject.GetComponent<UIWidget>() : null;
		UIPanel panel = gameObject != null && widget == null ? gameObject.GetComponent<UIPanel>() : null;
		
		// 卷轴不检测panel
		if (noUsePanel)
			panel = null;
		
		if (widget != null)
		{
			Bounds b = widget.CalculateBounds(gameObject.transform.parent);
			mRect.x = b.min.x;
			mRect.y = b.min.y;
			mRect.width = b.size.x;
			mRect.height = b.size.y;
		}
		else if (panel != null)
		{
			// An unclipped panel leaves mRect as the caller passed it.
			if(panel.clipping == UIDrawCall.Clipping.None)
			{
				return;
			}
			
			Vector4 v = panel.clipRange;
			// clipRange holds centre (x,y) and size (z,w). For example, (100,50,200,80) gives x=0,
			// y=10, width 200, height 80.
			mRect.x = v.x - v.z * 0.5f;
			mRect.y = v.y - v.w * 0.5f;
			mRect.width = v.z;
			mRect.height = v.w;
		}
		else
		{
			if(gameObject !=  null)
			{		
				// Fallback: bounds of the whole hierarchy relative to the object itself.
				Bounds b = NGUIMath.CalculateRelativeWidgetBounds(gameObject.transform, gameObject.transform, true, true);
				mRect.x = b.min.x;
				mRect.y = b.min.y;
				mRect.width = b.size.x;
				mRect.height = b.size.y;
			}
		}
	}

	/// <summary>
	/// Inits the setting.初始化设置
	/// </summary>
	public static void InitSetting()
	{
		// An absent key keeps the current default, and any stored value other than "0" turns the
		// option on.
		string key = PlayerPrefs.GetString(GlobalVariable.key_shake);
		if( false == string.IsNullOrEmpty(key))
		{
			if(key.Equals("0") == true)
			{
				GlobalVariable.BShake = false;
			}
			else
			{
				GlobalVariable.BShake = true;
			}
		}
		
		key = PlayerPrefs.GetString(GlobalVariable.key_bloom);
		if( false == string.IsNullOrEmpty(key))
		{
			if(key.Equals("0") == true)
			{
				GlobalVariable.BBloom = false;
			}
			else
			{
				GlobalVariable.BBloom = true;
			}

			// The camera is only updated when a bloom value was stored.
			GlobalScripts.Instance.mGameCamera.SetBloomState(GlobalVariable.BBloom);
		}
	}
	
	/// <summary>
	/// Gets the apply version char.得到整包的版本号
	/// </summary>
	/// <returns>The apply version char.</returns>
	public static string GetAppVersionName()
	{
		return Application.version;
	}

	/// <summary>
	/// Worlds the obj position to screen obj position.将世界坐标转换成屏幕显示坐标
	/// </summary>
	/// <param name="worldobj">World object.世界坐标</param>
	/// <param name="screenobj">Screen object.屏幕坐标</param>
	public static void WorldObjPositionToScreenObjPosition (GameObject worldobj,GameObject screenobj)
	{
		if (worldobj == null || screenobj == null)
		{
			return;
		}

		Camera camera = GlobalScripts.Instance.mGameCamera.GetCamera();
		Vector3 pos = camera.WorldToViewportPoint(worldobj.transform.position);
		pos.z = 0;
		// Viewport 0..1 becomes centre-origin screen units. For example, width 1280 and viewport x
		// 0.75 give 320.
		pos.x = pos.x * GlobalScripts.ScreenWidth - GlobalScripts.ScreenWidth / 2f;
		pos.y = pos.y * GlobalScripts.ScreenHeight - GlobalScripts.ScreenHeight / 2f;
		screenobj.transform.localPosition = pos;
	}

	//获取刘海屏机型
	private static List<string> IosXRModelList = new List<string>();

	public static void IphoneXInit() 
	{
		//iPhone,10不支持
		IosXRModelList.Clear();
		IosXRModelList.Add("iPhone10,3");
		IosXRModelList.Add("iPhone10,6");
		IosXRModelList.Add("iPhone11,8");
		IosXRModelList.Add("iPhone11,2");
		IosXRModelList.Add("iPhone11,4");
		IosXRModelList.Add("iPhone11,6");		
		IosXRModelList.Add("iPhone12,1");		
		IosXRModelList.Add("iPhone12,3");		
		IosXRModelList.Add("iPhone12,5");		
	}

	public static void AddIosModel(string newmodel)
	{
		// Duplicates are ignored.
		if(!IosXRModelList.Contains(newmodel))
		{
			IosXRModelList.Add(newmodel);
		}
	}

	public static bool IsIphoneX()
	{
		bool bRst = false; 
		string deviceModel = SystemInfo.deviceModel;
		// Height over width. Above 1.8277777 counts as a notch screen. For example, 2436/1125 ≈
		// 2.17 gives true, and 1920/1080 ≈ 1.78 gives false.
		float heightOverWidth = (GlobalScripts.ScreenHeight*1.00f)/GlobalScripts.ScreenWidth;
		if(heightOverWidth>1.8277777f)
		{
			bRst = true;
		}

		return bRst;
	}
}
