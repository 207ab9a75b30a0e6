// Stand-in for Beebyte Obfuscator's Skip attribute: not its maker's code. Nothing is obfuscated here.
namespace Beebyte.Obfuscator
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public class SkipAttribute : System.Attribute { }
}
