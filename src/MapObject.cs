/*
 * Stage data for MapCreater: grid size, four drop rates, row-major cell types.
 */
using System.Collections.Generic;

public class MapObject {
    public int height;
    public int width;
    public float expandRate;
    public float penetratingRate;
    public float splitRate;
    public float laserRate;
    public List<MapObjectType> data;
}
