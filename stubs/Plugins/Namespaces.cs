// Stand-in for the Vectrosity and Split_Unicode plug-ins: the scripts only name their namespaces.
namespace Vectrosity { }
namespace Vectrosity.Demos { }
namespace Split_Unicode { }
