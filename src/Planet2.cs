/// <summary>
/// Planet subclass adding one serialized choice among nine atmosphere types.
/// </summary>
public class Planet2 : Planet {
  public enum AtmType {
    DEG_1,
    DEG_2,
    DEG_3,
    DEG_4,
    DEG_5,
    DEG_6,
    ESPECIAL_1,
    ESPECIAL_2,
    ESPECIAL_3
  }

  public AtmType atmType;
}
