/// <summary>
/// 网络消息的接收者: GameServerMgr 按回复 id 回调, param1 是解出来的消息对象.
/// </summary>
public interface INotifier
{
    void OnReceiveData(uint cmdId, object param1, object param2);
}
