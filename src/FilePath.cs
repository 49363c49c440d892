using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// File path.文件路径类
/// </summary>
public static class FilePath
{
	private const string ResourcePath = "";

	private const string IOS_RelativePath = "/StreamingAssets/iOS";
	private const string Android_RelativePath = "/StreamingAssets/Android";
	private const string Desktop_RelativePath = "/StreamingAssets/Web";
	
	/// <summary>
	/// Gets the build path.获得数据包路径
	/// </summary>
	/// <returns>The build path.</returns>
	/// <param name="eType">E type.资源类型</param>
	public static string GetBuildPath(EAssetType eType)
	{
		// GetBuildPath() returns empty, so the result is just the type folder, e.g. "UI/".
		return GetBuildPath() + GetAssetTypeName(eType) + "/";
	}

	public static string GetBuildPath()
	{
		return string.Empty;
	}

	/// <summary>
	/// Gets the install path.获得安装在本机的路径，用WWW加载
	/// </summary>
	/// <returns>The install path.</returns>
	/// <param name="eType">E type.资源类型</param>
	public static string GetInstallPath(EAssetType eType)
	{
		string path = string.Empty;
		string type = GetAssetTypeName(eType) + "/";
		if (Application.platform == RuntimePlatform.Android)
		{
			// Android installs the assets inside the package (the "!/assets/" entry of the APK at
			// dataPath). Editor platforms get an empty string.
			path = "jar:file://" + Application.dataPath + "!/assets/" + type;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			path = Application.persistentDataPath + "/Raw/" + type;
		}
		else if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
		{
			// Desktop players ignore eType and always point at Resources/ResTxt.
			path = "file://" + Application.dataPath+ "/Resources/ResTxt/";
		}
		return path;
	}

	/// <summary>
	/// Gets the data file path.获得安装在本机的路径
	/// </summary>
	/// <returns>The data file path.</returns>
	/// <param name="fileName">File name.文件名</param>
	/// <param name="isReadStreamingAssets">If set to <c>true</c> is read streaming assets.是否优先从StreamingAssets文件夹读取</param>
	public static string GetDataFilePath(string fileName, bool isReadStreamingAssets = false)
	{
		// The default is persistentDataPath + "/android/" + fileName on every platform. With the
		// flag set, it is streamingAssetsPath + "/" + fileName.
		System.Text.StringBuilder sb = new System.Text.StringBuilder ();
		sb.Append(Application.persistentDataPath);
		sb.Append("/android/");
		if (isReadStreamingAssets)
		{
			sb.Remove(0, sb.Length);
			sb.Append(Application.streamingAssetsPath + "/");
		}
		return sb.Append(fileName).ToString ();
	}

	/// <summary>
	/// Gets the save path.获得保存路径，安装时解压数据的保存路径
	/// </summary>
	/// <returns>The save path.</returns>
	/// <param name="bWWW">If set to <c>true</c> b WWW.</param>
	public static string GetSavePath(bool bWWW)
	{
		string path = string.Empty;
		if (Application.platform == RuntimePlatform.Android)
		{
			path = Application.persistentDataPath + Android_RelativePath + "/";
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// iOS uses temporaryCachePath, not persistentDataPath.
			path = Application.temporaryCachePath + "/StreamingAssets/iOS/";
		}
		else if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
		{
			path = Application.dataPath + Desktop_RelativePath + "/";
		}
		if (bWWW)
		{
			path = "file://" + path;
		}
		return path;
	}

	/// <summary>
	/// Gets the save path.获得保存路径，此方法暂时有点鸡肋
	/// </summary>
	/// <returns>The save path.</returns>
	/// <param name="eType">E type.资源类型</param>
	/// <param name="bWWW">If set to <c>true</c> b WWW.是否用WWW类加载</param>
	public static string GetSavePath(EAssetType eType, bool bWWW)
	{
		return GetSavePath(bWWW) + GetAssetTypeName(eType) + "/";
	}

	/// <summary>
	/// Gets the type of the asset.通过名字获得资源类型，根据命名规则
	/// </summary>
	/// <returns>The asset type.</returns>
	/// <param name="strName">String name.资源名，根据最后一个下划线后的后缀（如_uipkg）得到类型</param>
	public static EAssetType GetAssetType(string strName)
	{
		if(string.IsNullOrEmpty(strName) == true)
		{
			return EAssetType.Max;
		}
		
		// The suffix runs from the last underscore to the end and is compared case-insensitively.
		// For example, "Hero_ModelPKG" gives "_modelpkg", which maps to Model. No underscore or an
		// unknown suffix gives Max.
		int iIndex = strName.LastIndexOf('_');
		if (iIndex == -1) 
		{
			return EAssetType.Max;
		}
		
		int iLength = strName.Length;

		// The substring keeps the underscore, which is why the case labels include it.
		string suffix = strName.Substring(iIndex, iLength-iIndex);

		switch(suffix.ToLower())
		{
		case "_txtpkg":
			return EAssetType.Txt;
		case "_versionpkg":
			return EAssetType.Version;
		case "_uipkg":
			return EAssetType.UI;
		case "_musicpkg":
			return EAssetType.Music;
		case "_soundpkg":
			return EAssetType.Sound;
		case "_effectpkg":
			return EAssetType.Effect;
		case "_modelpkg":
			return EAssetType.Model;
		case "_anipkg":
			return EAssetType.Animation;
		case "_scenepkg":
			return EAssetType.Scene;
		case "_iconpkg":
			return EAssetType.Icon;
		case "_texpkg":
			return EAssetType.Texture;
		case "_moviepkg":
			return EAssetType.Movie;
		case "_fontpkg":
			return EAssetType.Font;
		case "_luapkg":
			return EAssetType.Lua;
		case "_atlaspkg":
			return EAssetType.Atlas;
		default:
			return EAssetType.Max;
		}
	}

	/// <summary>
	/// Gets the resource path.关联资源路径
	/// </summary>
	/// <returns>The resource path.</returns>
	/// <param name="szResName">Sz resource name.资源名</param>
	public static string GetResourcePath(string szResName)
	{
		EAssetType type = GetAssetType(szResName);
		// For example, "login_uipkg" gives "ResUI/UIPKG/login_uipkg". An unknown type gives "/"
		// followed by the name.
		string path = GetResourceFirstPath(type) + "/" + GetResourceSecPath(type);
		return  path + szResName;	
	}

	/// <summary>
	/// Scene maps to "Map". Movie, Font, Lua, Atlas and Max give empty.
	/// </summary>
	public static string GetAssetTypeName(EAssetType eType)
	{
		switch(eType)
		{
		case EAssetType.Txt:
			return "Txt";
		case EAssetType.Version:
			return "Version";
		case EAssetType.UI:
			return "UI";
		case EAssetType.Music:
			return "Music";
		case EAssetType.Effect:
			return "Effect";
		case EAssetType.Model:
			return "Model";
		case EAssetType.Animation:
			return "Animation";
		case EAssetType.Scene:
			return "Map";
		case EAssetType.Sound:
			return "Sound";
		case EAssetType.Icon:
			return "Icon";
		case EAssetType.Texture:
			return "Texture";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Gets the resource first path.获得本地资源根目录
	/// </summary>
	/// <returns>The resource first path.资源类型</returns>
	/// <param name="eType">E type.</param>
	public static string GetResourceFirstPath(EAssetType eType)
	{
		// Texture nests under ResUI. Lua, Atlas and Max give empty.
		switch(eType)
		{
		case EAssetType.Txt:
			return "ResTxt";
		case EAssetType.Version:
			return "Version";
		case EAssetType.UI:
			return "ResUI";
		case EAssetType.Music:
			return "ResMusic";
		case EAssetType.Effect:
			return "ResEffect";
		case EAssetType.Model:
			return "ResModel";
		case EAssetType.Animation:
			return "ResAni";
		case EAssetType.Scene:
			return "ResMap";
		case EAssetType.Sound:
			return "ResSound";
		case EAssetType.Icon:
			return "ResIcon";
		case EAssetType.Movie:
			return "ResMovie";
		case EAssetType.Font:
			return "ResFont";
		case EAssetType.Texture:
			return "ResUI/Texture";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Gets the document resource.获得服务器资源目录
	/// </summary>
	/// <returns>The document resource.</returns>
	/// <param name="eType">E type.</param>
	public static string GetDocumentResource(EAssetType eType)
	{
		// Effect, Model, Animation and Scene share one server folder.
		switch (eType)
		{
		case EAssetType.Txt:
			return "resTxt/";
		case EAssetType.Effect:
		case EAssetType.Model:
		case EAssetType.Animation:
		case EAssetType.Scene:
			return "resScene/";
		case EAssetType.Movie:
			return "resBundle/";
		case EAssetType.Icon:
			return "resIcon/";
		case EAssetType.Texture:
			return "Texture_5th/";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Gets the resource second path.获得本地资源目录的二级目录
	/// </summary>
	/// <returns>The resource second path.</returns>
	/// <param name="eType">E type.资源类型</param>
	public static string GetResourceSecPath(EAssetType eType)
	{
		// Non-empty results end with "/", so GetResourcePath can append the name directly.
		switch(eType)
		{
		case EAssetType.Txt:
			return string.Empty;
		case EAssetType.Version:
			return "Version/";
		case EAssetType.UI:
			return "UIPKG/";
		case EAssetType.Music:
			return string.Empty;
		case EAssetType.Effect:
			return "EffectPKG/";
		case EAssetType.Model:
			return "ModelPKG/";
		case EAssetType.Animation:
			return string.Empty;
		case EAssetType.Scene:
			return "MapPKG/";
		case EAssetType.Sound:
		case EAssetType.Icon:
		case EAssetType.Texture:
		case EAssetType.Movie:
			return string.Empty;
		default:
			return string.Empty;
		}
	}

	public static string getDataPath()
	{ 
				return Application.dataPath; 
	}
}
