// Namespaces that the game's files import and that hold nothing the game needs here. An empty
// namespace is only visible to the assembly that declares it, so they are declared in the game.
namespace Artificial { }
namespace Zenmevel.Specs.BonusAndFootnoteSpecs { }
