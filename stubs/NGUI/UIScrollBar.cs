// Stands in for NGUI's UIScrollBar: a slider whose value is the scrolled position (0..1).
public class UIScrollBar : UISlider
{
}
