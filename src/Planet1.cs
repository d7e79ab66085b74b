/// <summary>
/// Planet subclass that adds three serialized enum choices describing its atmosphere: an original
/// type, an effect kind and a newer type list, on top of all base Planet behaviour.
/// </summary>
public class Planet1 : Planet {
  public enum AtmType {
    DEFAULT,
    MARRON,
    MARRON_BORDE,
    MARRON_OSCURO,
    AZUL,
    TRANSPARENTE,
    ESPECIAL_ARO,
    ESPECIAL_ARO_RELLENO,
    ESPECIAL_ARO_MARRON,
    ESPECIAL_ONDA,
    ESPECIAL_DISCONTINUA,
    MIGRATED_IGNORE // Utilizado para ignorar efectos en la migracion a pvp
  }

  public enum AtmEfect {
    NONE,
    ONDA,
    ARO,
    DISCONTINUA
  }

  public enum NewAtmType {
    AZUL_BRUMA,
    AZUL_DEGRADADO,
    MARRON_BRUMA,
    MARRON_DEGRADADO,
    ESPECIAL_ARO,
    ESPECIAL_ARO_MARRON,
    ESPECIAL_ONDA,
    ESPECIAL_DISCONTINUA
  }

  public NewAtmType newAtmType;
  public AtmEfect atmEffect;
  public AtmType atmType;
}
