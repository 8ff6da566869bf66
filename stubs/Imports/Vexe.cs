// Stand-in for Vexe's VFW editor framework (Vexe.Runtime.Types): MISARENScrollingOverlay.cs and
// UpgradeSlider.cs import the namespace and use nothing from it.
namespace Vexe.Runtime.Types
{
	static class VexeTypesNamespace
	{
	}
}
