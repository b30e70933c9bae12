/*
 * Turns a colour-slider ratio into a car colour and writes it into the car's materials. The
 * profile keeps one ratio per car for body and for spoiler, and -1 means unset. A set ratio picks
 * a colour from a spectrum, which is then rescaled to lie between the darkest and brightest
 * channel of the car's default colour. That lower end is dropped to the minimum white level if the
 * level is smaller.
 */
using System;
using UnityEngine;

public class CarCustomize
{
	static float fRGBMax = 1.0f;

	/// <summary>
	/// Maps each channel of color_ from 0..1 onto the reference's channel range. Reference (0.8,
	/// 0.3, 0.2) with level 0.1 gives the range 0.1..0.8, so pure red becomes (0.8, 0.1, 0.1).
	/// </summary>
	static Color changeColorKeepWhiteLevel(Color color_, Color reference_, float minimim_while_level_)
	{
		float min_out = Single.MaxValue;
		float max_out = Single.MinValue;

		if (reference_.r > max_out) max_out = reference_.r;
		if (reference_.g > max_out) max_out = reference_.g;
		if (reference_.b > max_out) max_out = reference_.b;

		if (reference_.r < min_out) min_out = reference_.r;
		if (reference_.g < min_out) min_out = reference_.g;
		if (reference_.b < min_out) min_out = reference_.b;

		if (minimim_while_level_ < min_out) min_out = minimim_while_level_;

		float r = KitUtil.interpolate(min_out, max_out, 0, CarCustomize.fRGBMax, color_.r);
		float g = KitUtil.interpolate(min_out, max_out, 0, CarCustomize.fRGBMax, color_.g);
		float b = KitUtil.interpolate(min_out, max_out, 0, CarCustomize.fRGBMax, color_.b);

		return new Color(r, g, b);
	}

	/// <summary>
	/// The 0..1 slider is split into sevenths: six hue ramps (red, yellow, green, cyan, blue,
	/// magenta, back to red), then black for half a seventh, then white for the rest. A ratio of
	/// -1, a colour never picked, gives the default colour itself.
	/// </summary>
	public static Color getColorFromSpectrum(float ratio_, Color default_, float min_while_level_)
	{
		if (ratio_ == -1) return default_;

		float a, b, c, d, e, f, g;
		Color co = Color.white;
		float delta;

		float red = 0.0f;
		float green = 0.0f;
		float blue = 0.0f;

		float ratio_in_min = 0.0f;
		float ratio_in_max = 1.0f;

		// Each band is one seventh wide, about 0.143. At ratio 0.2, in the second band, red falls
		// to 1 - (0.2 - 0.143) / 0.143 = 0.6 while green stays full, giving a yellow-green.
		delta = (ratio_in_max - ratio_in_min) / 7;
		a = ratio_in_min + 1 * delta;
		b = ratio_in_min + 2 * delta;
		c = ratio_in_min + 3 * delta;
		d = ratio_in_min + 4 * delta;
		e = ratio_in_min + 5 * delta;
		f = ratio_in_min + 6 * delta;
		g = ratio_in_min + 6.5f * delta;

		if (ratio_ < a)
		{
			red = CarCustomize.fRGBMax;
			green = KitUtil.interpolate(0, CarCustomize.fRGBMax, ratio_in_min, a, ratio_);
			blue = 0.0f;
		}
		else if (ratio_ < b)
		{
			red = KitUtil.interpolate(CarCustomize.fRGBMax, 0, a, b, ratio_);
			green = CarCustomize.fRGBMax;
			blue = 0.0f;
		}
		else if (ratio_ < c)
		{
			red = 0.0f;
			green = CarCustomize.fRGBMax;
			blue = KitUtil.interpolate(0, CarCustomize.fRGBMax, b, c, ratio_);
		}
		else if (ratio_ < d)
		{
			red = 0.0f;
			green = KitUtil.interpolate(CarCustomize.fRGBMax, 0, c, d, ratio_);
			blue = CarCustomize.fRGBMax;
		}
		else if (ratio_ < e)
		{
			red = KitUtil.interpolate(0f, CarCustomize.fRGBMax, d, e, ratio_);
			green = 0.0f;
			blue = CarCustomize.fRGBMax;
		}
		else if (ratio_ < f)
		{
			red = CarCustomize.fRGBMax;
			green = 0;
			blue = KitUtil.interpolate(CarCustomize.fRGBMax, 0, e, f, ratio_);
		}
		else if (ratio_ < g)
		{
			red = 0;
			green = 0;
			blue = 0;
		}
		else
		{
			// Ratios from 6.5 sevenths upward, including any above 1, land here as white.
			red = CarCustomize.fRGBMax;
			green = CarCustomize.fRGBMax;
			blue = CarCustomize.fRGBMax;
		}

		// After rescaling, black and white come out as the reference's low end and its brightest
		// channel, not as pure black and white.
		co = CarCustomize.changeColorKeepWhiteLevel(new Color(red, green, blue, 1.0f), default_, min_while_level_);

		return co;
	}

	public static void resetColorRatio(int car_index_)
	{
		// Storing -1 in both slots makes applyColorsFromUserProfile fall back to the default
		// colours.
		if (car_index_ == -1) return;

		Profile.setCarCustomColorRatio(car_index_, 0, -1.0f);
		Profile.setCarCustomColorRatio(car_index_, 1, -1.0f);
	}

	public static void applyColorsDefault(Car car_)
	{
		if (car_ == null) return;

		applyColors(car_, car_.mCustomColorsDefault);
	}

	//*** index 0 is body, index 1 is spoiler
	public static void applyColorsFromUserProfile(Car car_, int car_index_)
	{
		if (car_ == null) return;
		if (car_index_ == -1) return;

		float ratio_body = Profile.getCarCustomColorSliderRatio(car_index_, 0);
		float ratio_spoiler = Profile.getCarCustomColorSliderRatio(car_index_, 1);

		// If both slots are unset, body and spoiler go back to the defaults; one unset slot keeps
		// its own default colour.
		if (ratio_body == -1 && ratio_spoiler == -1)
		{
			applyColorsDefault(car_);
		}
		else
		{
			Color[] colors = new Color[2] { Color.white, Color.white };

			colors[0] = CarCustomize.getColorFromSpectrum(ratio_body, car_.mCustomColorsDefault[0], Defines.fMinimumWhiteLevel[car_index_]);
			colors[1] = CarCustomize.getColorFromSpectrum(ratio_spoiler, car_.mCustomColorsDefault[1], Defines.fMinimumWhiteLevel[car_index_]);

			applyColors(car_, colors);
		}
	}

	public static void applyColors(Car car_, Color[] colors_)
	{
		if (car_ == null ||
			 car_.mCustomMaterial == null ||
			 car_.mCustomShaderPropertyName == null ||
			 colors_ == null) return;

		// Each material needs its own shader property name, so mismatched lengths skip all
		// colouring.
		if (car_.mCustomMaterial.Length != car_.mCustomShaderPropertyName.Length) return;

		for (int i = 0; i < car_.mCustomMaterial.Length; ++i)
		{
			// nCustomColorIndex picks which entry of colors_ each material takes, 0 for body and 1
			// for spoiler. An index outside colors_ leaves that material as it was.
			int iColIndex = car_.nCustomColorIndex[i];

			if (iColIndex >= 0 && iColIndex < colors_.Length)
			{
				car_.mCustomMaterial[i].SetColor(car_.mCustomShaderPropertyName[i], colors_[iColIndex]);
			}
		}
	}

}
