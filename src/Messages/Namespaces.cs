// Namespaces the scripts only import; each needs one type so that `using X;` compiles.
namespace CytaTia.Dota { internal class DotaNs { } }
namespace CytaTia.CrossGame.Proto { internal class ProtoNs { } }
namespace Protocol { internal class ProtocolNs { } }
namespace ProtoBufExt { internal class ProtoBufExtNs { } }
namespace Message { internal class MessageNs { } }
namespace DefaultNamespace { internal class DefaultNs { } }
