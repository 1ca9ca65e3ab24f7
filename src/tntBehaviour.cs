// TNT is the same trap as the mine, on child 0 of the TNT prefabs.
public class tntBehaviour : mineBehaviour {
}
