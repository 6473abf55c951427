using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Shows the arrow image while the pointer is over this button and hides it when the pointer
/// leaves.
/// </summary>
public class ButtonAnim : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
  public GameObject FlecheAnim;

  public void OnPointerEnter(PointerEventData eventData)
  {
    FlecheAnim.GetComponent<Image>().enabled = true;
  }

  public void OnPointerExit(PointerEventData eventData)
  {
    FlecheAnim.GetComponent<Image>().enabled = false;
  }
  // Start is called before the first frame update
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }
}
