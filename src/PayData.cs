/// <summary>
/// Pays, paylines and bet steps of a machine; stage 0 normal, 1 medium, 2 hard.
/// </summary>
public class PayData {

	public int totalSymbols = 13;
	public int scatterIndex = 11;
	public int wildIndex = 12;

	// table[symbol, c]: pay for c+1 symbols on a line, in line units (times the per-line bet); the
	// symbols of one of MakeArray's bands share their row.
	public int[,] table = new int[,] {
		{0, 0, 20, 60, 200},
		{0, 0, 20, 60, 200},
		{0, 0, 20, 60, 200},
		{0, 0, 20, 60, 200},
		{0, 0, 40, 100, 300},
		{0, 0, 40, 100, 300},
		{0, 0, 50, 150, 400},
		{0, 0, 50, 150, 400},
		{0, 0, 80, 200, 600},
		{0, 0, 100, 300, 800},
		{0, 0, 100, 300, 800},
		{0, 5, 20, 100, 500},		// scatter
		{0, 20, 100, 500, 2000}		// wild
	};

	// line[i, reel]: window row on each reel, 0 bottom, 1 middle, 2 top.
	public int[,] line = new int[,] {
		{1, 1, 1, 1, 1},
		{2, 2, 2, 2, 2},
		{0, 0, 0, 0, 0},
		{2, 1, 0, 1, 2},
		{0, 1, 2, 1, 0},
		{2, 2, 1, 2, 2},
		{0, 0, 1, 0, 0},
		{1, 0, 0, 0, 1},
		{1, 2, 2, 2, 1},
		{2, 1, 1, 1, 2},
		{0, 1, 1, 1, 0},
		{1, 2, 1, 2, 1},
		{1, 0, 1, 0, 1},
		{2, 1, 2, 1, 2},
		{0, 1, 0, 1, 0},
		{1, 1, 2, 1, 1},
		{1, 1, 0, 1, 1},
		{2, 2, 0, 2, 2},
		{0, 0, 2, 0, 0},
		{2, 0, 2, 0, 2}
	};

	// Total bets, rising.
	public int[] betting;

	public PayData(int stage)
	{
		int[] steps = new int[] {1, 2, 3, 5, 10, 20, 50};
		int unit = new int[] {20, 40, 100}[stage];

		betting = new int[steps.Length];
		for (int i = 0; i < steps.Length; i++)
			betting[i] = steps[i] * unit;
	}
}
