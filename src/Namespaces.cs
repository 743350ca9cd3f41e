// 只在 using 里出现、没有类型的命名空间：各放一个空类型，让 using 能解析

namespace Common_DS.UI_DS { internal class NamespaceMark { } }
namespace MessageID { internal class NamespaceMark { } }
namespace MessageDefine { internal class NamespaceMark { } }
namespace NetProto { internal class NamespaceMark { } }
namespace NetPool { internal class NamespaceMark { } }
namespace ProtoMessage { internal class NamespaceMark { } }
namespace STCommon { internal class NamespaceMark { } }
namespace GAMEDate { internal class NamespaceMark { } }
namespace GAMEAudio { internal class NamespaceMark { } }
namespace GAMEScoreAnimation { internal class NamespaceMark { } }
namespace Common { internal class NamespaceMark { } }
namespace Global { internal class NamespaceMark { } }
namespace message.bag { internal class NamespaceMark { } }
namespace SolnoVia.GameCenter { internal class NamespaceMark { } }
