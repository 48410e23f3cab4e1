/// <summary>
/// How a store item is paid for.
/// </summary>
public enum PriceType { RealMoney }

// StoreItem names the store namespaces; no store-specific type is used.
namespace Stores
{
}

namespace Stores.Samsung
{
}
