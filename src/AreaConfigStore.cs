/*
 * Holds an AreaConfig passed in at construction so other code can read it through data.
 */
using Norvotor;
using FullSerializer;

[fsObject]
public class AreaConfig
{
	public int total;
	public int bundled;
}

public class AreaConfigStore : Store
{
    public AreaConfig data;

    public AreaConfigStore(AreaConfig data)
    {
        this.data = data;
    }
}
