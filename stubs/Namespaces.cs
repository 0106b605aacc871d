// Stand-in for two namespaces the scripts import and use nothing from: Unity's store
// extensions (Stores) and assertions (UnityEngine.Assertions).
namespace Stores {}

namespace UnityEngine.Assertions {}
