// Stand-in for Vexe's VFW editor framework (Vexe.Runtime.Types): MISARENScrollingOverlay.2.cs and
// UpgradeSlider.cs import the namespace and use nothing from it.
namespace Vexe.Runtime.Types
{
	static class VexeTypesNamespace
	{
	}
}
