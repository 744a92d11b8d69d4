// Stand-in for the Flurry analytics agent: the game only declares fields of this type.
public class FlurryAgent {}
