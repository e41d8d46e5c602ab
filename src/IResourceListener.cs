/// <summary>
/// 资源加载完成的回调 (ResourcesManager.Load).
/// </summary>
public interface IResourceListener
{
    void OnLoaded(string assetName, object asset);
}
